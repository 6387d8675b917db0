/*
 * Checks a reCAPTCHA token against the verify endpoint set in configuration, sending the
 * configured secret along with the token. The token is accepted only when the reply reports
 * success, a score of at least 0.5 and the action "login". An empty token, a non-OK status or any
 * thrown exception yields false.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Domain.Config;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.Core.Services.Interfaces.Google;
using Newtonsoft.Json;

namespace Torsavex.CES.API.Core.Services.Services.Google;

public class GoogleRecaptchaService : IGoogleRecaptchaService
{
	private readonly GoogleRecaptcha googleRecaptcha;

	public GoogleRecaptchaService(GoogleRecaptcha googleRecaptcha)
	{
		this.googleRecaptcha = googleRecaptcha;
	}

	public async Task<bool> VerifyTokenAsync(string token)
	{
		if (string.IsNullOrEmpty(token))
		{
			return false;
		}
		try
		{
			// The token is escaped so characters such as & or + stay inside the response
			// parameter.
			string url = googleRecaptcha.VerifyUrl + "?secret=" + googleRecaptcha.SecretKey + "&response=" + Uri.EscapeDataString(token);
			using HttpClient client = new HttpClient();
			HttpResponseMessage response = await client.GetAsync(url);
			if (response != null && response.StatusCode != HttpStatusCode.OK)
			{
				return false;
			}
			string s = await response.Content.ReadAsStringAsync();
			GoogleCaptchaResponse googleCaptchaResponse = JsonConvert.DeserializeObject<GoogleCaptchaResponse>(s);
			// For example, a score of 0.7 passes this check, while 0.4 returns false.
			if (googleCaptchaResponse.success && googleCaptchaResponse.score >= 0.5)
			{
				return googleCaptchaResponse.action.Equals("login");
			}
			return false;
		}
		catch (Exception exception)
		{
			// Errors are logged and reported as a rejection, so callers see only true or false.
			Log.OnError(exception);
			return false;
		}
	}

	/// <summary>
	/// Property names follow the JSON fields of the verify reply.
	/// </summary>
	public class GoogleCaptchaResponse
	{
		public bool success { get; set; }

		public double score { get; set; }

		public string action { get; set; }

		public string hostname { get; set; }

		public DateTime challenge_ts { get; set; }
	}
}
