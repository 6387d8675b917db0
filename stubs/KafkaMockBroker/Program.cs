// Stands in for a Kafka broker: librdkafka's own mock cluster (test.mock.num.brokers), held open by
// this program. It prints the cluster's bootstrap address (and writes it to the file named by the
// first argument, if any), then prints each message produced to any topic.
using Confluent.Kafka;

var clusterConfig = new AdminClientConfig();
clusterConfig.Set("test.mock.num.brokers", "1");
using var cluster = new AdminClientBuilder(clusterConfig).Build();
var broker = cluster.GetMetadata(TimeSpan.FromSeconds(10)).Brokers[0];
var bootstrap = $"{broker.Host}:{broker.Port}";

Console.WriteLine($"Kafka mock broker at {bootstrap}");
if (args.Length > 0)
    File.WriteAllText(args[0], bootstrap);

// Each partition of each topic is read from its beginning as soon as the topic shows up.
using var consumer = new ConsumerBuilder<Ignore, string>(new ConsumerConfig
{
    BootstrapServers = bootstrap,
    GroupId = "kafka-mock-broker",
    EnableAutoCommit = false
}).Build();
var assigned = new HashSet<TopicPartition>();
while (true)
{
    var added = cluster.GetMetadata(TimeSpan.FromSeconds(10)).Topics
        .SelectMany(t => t.Partitions.Select(p => new TopicPartition(t.Topic, p.PartitionId)))
        .Where(assigned.Add)
        .Select(p => new TopicPartitionOffset(p, Offset.Beginning))
        .ToList();
    if (added.Count > 0)
        consumer.IncrementalAssign(added);

    ConsumeResult<Ignore, string> result;
    while ((result = consumer.Consume(TimeSpan.FromSeconds(1))) != null)
        Console.WriteLine($"{result.Topic}: {result.Message.Value}");
}
