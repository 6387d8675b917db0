namespace Torsavex.CES.API.Core.Domain.Models.Users
{
    /// <summary>
    /// Request to change the signed-in user's language (a LanguagesEnum value).
    /// </summary>
    public class UserChangeLanguageModel : UserRequester
    {
        public int? LangId { get; set; }
    }
}
