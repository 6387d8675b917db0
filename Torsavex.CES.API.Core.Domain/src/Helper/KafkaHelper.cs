using Confluent.Kafka;
using Torsavex.CES.API.Core.Logger;

namespace Torsavex.CES.API.Core.Domain.Helper
{
    /// <summary>
    /// Publishes messages to Kafka topics on the bootstrap servers given to Config.
    /// </summary>
    public static class KafkaHelper
    {
        private static IProducer<Null, string> producer;

        public static void Config(string bootstrapServers)
        {
            producer = new ProducerBuilder<Null, string>(new ProducerConfig { BootstrapServers = bootstrapServers }).Build();
        }

        /// <summary>
        /// Queues the message for the topic and returns; a failed delivery is logged.
        /// </summary>
        public static void AddToQueue(string topic, string message)
        {
            producer.Produce(topic, new Message<Null, string> { Value = message }, report =>
            {
                if (report.Error.IsError)
                    Log.OnError(new KafkaException(report.Error));
            });
        }
    }
}
