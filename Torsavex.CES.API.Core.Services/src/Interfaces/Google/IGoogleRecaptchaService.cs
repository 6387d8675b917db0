/*
 * Contract for checking a reCAPTCHA token; AccountService rejects a login when this returns false.
 */
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Google
{
    public interface IGoogleRecaptchaService
    {
        Task<bool> VerifyTokenAsync(string token);
    }
}
