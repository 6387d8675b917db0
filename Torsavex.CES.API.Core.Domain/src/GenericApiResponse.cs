using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc;
using Torsavex.CES.API.Core.Domain.Enums;

namespace Torsavex.CES.API.Core.Domain.Models
{
    /// <summary>
    /// The body of every API answer: an error code (0 when all went well), its description and the
    /// data. Returned from an action it is written as JSON with status 200.
    /// </summary>
    public class GenericApiResponse : IActionResult
    {
        public GenericApiResponse()
        {
        }

        public GenericApiResponse(ErrorCodes code)
        {
            Code = code;
            Description = code.ToString();
        }

        public GenericApiResponse(ErrorCodes code, string description) : this(code, description, null)
        {
        }

        public GenericApiResponse(ErrorCodes code, object data) : this(code)
        {
            Data = data;
        }

        public GenericApiResponse(ErrorCodes code, string description, object data)
        {
            Code = code;
            Description = description;
            Data = data;
        }

        public GenericApiResponse(object data) : this(ErrorCodes.Ok, data)
        {
        }

        public static GenericApiResponse Ok => new(ErrorCodes.Ok);

        public ErrorCodes Code { get; set; }

        public string Description { get; set; }

        public dynamic Data { get; set; }

        /// <summary>
        /// The response as JSON in Base64, to be carried in a URL.
        /// </summary>
        public string Base64() => Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(this)));

        public Task ExecuteResultAsync(ActionContext context) => new ObjectResult(this).ExecuteResultAsync(context);
    }
}
