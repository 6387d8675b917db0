/*
 * Copies the JWT secret, issuer and audience from the JWTSettings configuration section once at
 * construction. Missing keys leave the matching property null.
 */
using Microsoft.Extensions.Configuration;

namespace Torsavex.CES.API.Core.Domain.Config
{
    public class JWTSettings
    {
        public JWTSettings(IConfiguration configuration)
        {
            SecretKey = configuration["JWTSettings:SecretKey"];
            ValidIssuer = configuration["JWTSettings:ValidIssuer"];
            ValidAudience = configuration["JWTSettings:ValidAudience"];
        }

        public string SecretKey { get; set; }
        public string ValidIssuer { get; set; }
        public string ValidAudience { get; set; }
    }
}
