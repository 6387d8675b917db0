#region Usings

using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Services.Interfaces.Imports;
using System.Collections.Generic;
using System.Linq;

#endregion Usings

namespace Torsavex.CES.API.Core.Services.Imports
{
    #region Class ImportService

    /// <summary>
    /// Serviço de Importação de dados Excel.
    /// </summary>
    public partial class ImportService : IImportService
    {
    }

    #endregion Class ImportService


    #region Class Object

    /// <summary>
    /// Classe de organização de dados para validar a existência de referências no ficheiro.
    /// </summary>
    internal class Object
    {
        #region Properties

        /// <summary>
        /// Nome do objeto.
        /// </summary>
        internal string Name { get; set; }

        /// <summary>
        /// IdVersion do objeto.
        /// </summary>
        internal IdVersion IdVersion { get; set; }

        /// <summary>
        /// Nome do parent do objeto.
        /// </summary>
        internal string ParentName { get; set; }

        /// <summary>
        /// IdVersion do parent do objeto.
        /// </summary>
        internal IdVersion ParentIdVersion { get; set; }

        #endregion Properties
    }

    #endregion Class Object


    #region Class ContactExcel

    /// <summary>
    /// Classe de organização de dados para validar a existência de referências no ficheiro (contactos).
    /// </summary>
    internal class ContactExcel
    {
        #region Properties

        /// <summary>
        /// Ponto ao qual o contacto pertence.
        /// </summary>
        internal string PointId { get; set; }

        /// <summary>
        /// Nome do tipo de contacto.
        /// </summary>
        internal string ContactTypeName { get; set; }

        /// <summary>
        /// Nome do scope do contacto.
        /// </summary>
        internal string ContactScopeName { get; set; }

        /// <summary>
        /// Valor do contacto.
        /// </summary>
        internal string ContactValue { get; set; }

        #endregion Properties
    }

    #endregion Class ContactExcel


    #region Class ObjectExtension

    /// <summary>
    /// Classe que contem operações sobre dados referenciando os dados validados.
    /// </summary>
    internal static class ObjectExtension
    {
        #region Internal Methods

        /// <summary>
        /// Verifica se existe um objeto com o nome a comparar.
        /// </summary>
        /// <param name="list">Lista com objetos validados do ficheiro.</param>
        /// <param name="name">Nome a comparar.</param>
        /// <returns>Indicador de existência do objeto de acordo com o nome a comparar.</returns>
        internal static bool ContainsName(this List<Object> list, string name)
        {
            // The null check on the entry means a null name always gives false, so rows with an
            // empty reference are never treated as existing.
            return list.Any(o => o.Name == name && o.Name != null);
        }

        /// <summary>
        /// Verifica se existe um objeto com o nome a comparar que tenha o parent correspondente.
        /// </summary>
        /// <param name="list">Lista com objetos validados do ficheiro.</param>
        /// <param name="name">Nome a comparar.</param>
        /// <param name="parentName">Nome do parent a comparar.</param>
        /// <returns>Indicador de existência do objeto de acordo com o nome e o nome do parent a comparar.</returns>
        internal static bool ContainsName(this List<Object> list, string name, string parentName)
        {
            // Both the name and the parent name must match and be non-null. A null argument
            // therefore always gives false, even when stored entries have null fields.
            return list.Any(o => o.Name == name && o.Name != null && o.ParentName == parentName && o.ParentName != null);
        }

        /// <summary>
        /// Verifica se existe um objeto com o parent a comparar.
        /// </summary>
        /// <param name="list">Lista com objetos validados do ficheiro.</param>
        /// <param name="parentName">Nome do parent a comparar.</param>
        /// <returns>Indicador de existência do objeto de acordo com o nome do parent a comparar.</returns>
        internal static bool ContainsParentName(this List<Object> list, string parentName)
        {
            // This matches on ParentName only, whatever the entry's own name or versions, so one
            // child row is enough to show a parent name exists.
            return list.Any(o => o.ParentName == parentName && o.ParentName != null);
        }

        /// <summary>
        /// Obter o objeto de acordo com o nome a comparar.
        /// </summary>
        /// <param name="list">Lista com objetos validados do ficheiro.</param>
        /// <param name="name">Nome a comparar.</param>
        /// <returns>Objeto encontrado.</returns>
        internal static Object Get(this List<Object> list, string name)
        {
            // A null name never matches, because entries with a null Name are excluded. If the
            // same name appears under several parents, the first one added is returned whatever
            // its parent. Callers must handle a null result when nothing matches.
            return list.FirstOrDefault(o => o.Name == name && o.Name != null);
        }

        /// <summary>
        /// Obter o objeto parent de acordo com o nome a comparar.
        /// </summary>
        /// <param name="list">Lista com objetos validados do ficheiro.</param>
        /// <param name="parentName">Nome a comparar.</param>
        /// <returns>Objeto encontrado.</returns>
        internal static Object GetParent(this List<Object> list, string parentName)
        {
            // Only entries whose ParentIdVersion is set can match, so an entry that has the name
            // only as its parent but no parent version is skipped. A null parentName never
            // matches, because entries with a null ParentName are excluded.
            return list.FirstOrDefault(o => o.ParentName == parentName && o.ParentName != null && o.ParentIdVersion is not null);
        }

        /// <summary>
        /// Obter o objeto parent.
        /// </summary>
        /// <param name="list">Lista com objetos validados do ficheiro.</param>
        /// <param name="name">Nome a comparar.</param>
        /// <param name="parentName">Nome do parent a comparar.</param>
        /// <returns>Objeto encontrado.</returns>
        internal static Object Get(this List<Object> list, string name, string parentName)
        {
            // The name and the parent name must both match and both be non-null. Entries with the
            // same name under another parent are ignored. If several entries share the pair, the
            // first one added wins.
            return list.FirstOrDefault(o => o.Name == name && o.Name != null && o.ParentName == parentName && o.ParentName != null);
        }

        /// <summary>
        /// Adiciona um objeto à lista de validações do ficheiro.
        /// </summary>
        /// <param name="list">Lista com objetos validados do ficheiro.</param>
        /// <param name="organization">Objeto a adicionar.</param>
        /// <returns>Objeto adicionado.</returns>
        internal static Object AddNew(this List<Object> list, Object organization)
        {
            // No duplicate check is made, so adding the same name twice keeps both entries. The
            // Get lookups then return the first of them.
            list.Add(organization);
            // The same instance that was passed in is returned, so later changes to it are seen
            // through the list.
            return organization;
        }

        #endregion Internal Methods
    }

    #endregion Class ObjectExtension
}
