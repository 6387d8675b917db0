/*
 * Defines every permission id in blocks. In 11-54 the tens digit is the object and the units digit
 * the action. The rest is grouped by hundreds: 1xx organizations, 2xx services, 3xx points of
 * care, 4xx locations, 5xx settings and parameters, 6xx profiles, 7xx users, 8xx tasks and 9xx
 * tree view. Each Text gives the Portuguese label first and the English one second. Action takes
 * 201 and 203 as its own values, so these numbers decide which permission grants each record-state
 * step. Since values are seeded as ids, renumbering any member changes stored data.
 */
using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Enums
{
    /// <summary>
    /// Permissions, seeded with their value as id. Zero and negative members are no permission:
    /// All (-1) lets the Guest user in. The seeded profiles name 11-14, 21-23, 31-33, 41-43 and
    /// 51-53 by number.
    /// </summary>
    public enum PermissionsEnum
    {
        /// <summary>
        /// All and None carry no Text, unlike every positive member, so they have no label.
        /// </summary>
        All = -1,
        /// <summary>
        /// Zero is the enum type's default, so a PermissionsEnum never assigned reads as None.
        /// </summary>
        None = 0,
        /// <summary>
        /// Alias of None with the same value: both names parse to 0, but formatting 0 may yield
        /// either name, so compare values rather than names.
        /// </summary>
        NONE = None,

        // Entities (import part)
        [Text("Entidades - Consultar", "Organizations - View")]
        Organizaciones_Consultar = 11,
        /// <summary>
        /// Units digit in this block: 1 view, 2 create, 3 modify, 4 import or process; e.g. points
        /// of care create is 30 + 2 = 32.
        /// </summary>
        [Text("Entidades - Criar", "Organizations - Create")]
        Organizaciones_Agregar = 12,
        [Text("Entidades - Modificar", "Organizations - Modify")]
        Organizaciones_Modificar = 13,
        /// <summary>
        /// 14 and 54 are the only fourth actions in the block.
        /// </summary>
        [Text("Entidades - Importar", "Organizations - Import")]
        Organizaciones_Importar = 14,
        [Text("Serviços - Consultar", "Services - View")]
        Servicio_Consultar = 21,
        [Text("Serviços - Criar", "Services - Create")]
        Servicio_Agregar = 22,
        [Text("Serviços - Modificar", "Services - Modify")]
        Servicio_Modificar = 23,
        [Text("Pontos de atendimento - Consultar", "Points of care - View")]
        PuntosACuidado_Consultar = 31,
        [Text("Pontos de atendimento - Criar", "Points of care - Create")]
        PuntosACuidado_Agregar = 32,
        [Text("Pontos de atendimento - Modificar", "Points of care - Modify")]
        PuntosACuidado_Modificar = 33,
        [Text("Localizações - Consultar", "Locations - View")]
        Ubicaciones_Consultar = 41,
        [Text("Localizações - Criar", "Locations - Create")]
        Ubicaciones_Agregar = 42,
        [Text("Localizações - Modificar", "Locations - Modify")]
        Ubicaciones_Modificar = 43,
        /// <summary>
        /// Takes the view slot (units 1) of the documents row, as its Text shows.
        /// </summary>
        [Text("Documentos - Consultar", "Documents - View")]
        Acceso_total = 51,
        [Text("Documentos - Criar", "Documents - Create")]
        ADC_Crear = 52,
        [Text("Documentos - Modificar", "Documents - Modify")]
        ADC_Modificar = 53,
        /// <summary>
        /// 54 lies outside the 51-53 range the seeded profiles name.
        /// </summary>
        [Text("Documentos - Processar", "Documents - Process")]
        ADC_Procesar = 54,

        // Organizations
        [Text("Entidades - Editar", "Organizations - Edit")]
        Organizations_Write = 101,
        /// <summary>
        /// Edit (101), Publish (102) and Edit and publish (103) are three separate ids; the enum is
        /// not marked as flags.
        /// </summary>
        [Text("Entidades - Publicar", "Organizations - Publish")]
        Organizations_Publish = 102,
        [Text("Entidades - Editar e publicar", "Organizations - Edit and publish")]
        Organizations_WriteandPublish = 103,
        /// <summary>
        /// 104 and 107 belong to the organizations block by number and label.
        /// </summary>
        [Text("Entidades - Gerir base de dados", "Organizations - Manage database")]
        EntityDatabaseManagement_Publish = 104,
        [Text("Tipos de entidade - Consultar", "Organization types - View")]
        OrganizationTypes_Read = 105,
        [Text("Tipos de entidade - Editar", "Organization types - Edit")]
        OrganizationTypes_Write = 106,
        [Text("Entidades - Consumo de dados", "Organizations - Data consumption")]
        Service_DataConsumption = 107,

        // Services
        [Text("Serviços - Editar informação", "Services - Edit information")]
        ServiceEditInformation = 201,
        /// <summary>
        /// 202 lies between the two ids Action reuses, and no Action value equals it.
        /// </summary>
        [Text("Serviços - Editar relações", "Services - Edit relationships")]
        ServiceEditRelationships = 202,
        /// <summary>
        /// Action.ApprovedOrRejected and Action.Revoke both equal this value, so they cannot be
        /// told apart by number.
        /// </summary>
        [Text("Serviços - Alterar estado", "Services - Change state")]
        ServiceChangeState = 203,
        /// <summary>
        /// 204-211 pair View and Edit per service lookup: even ids view, odd ids edit, e.g. 208
        /// views and 209 edits service related types.
        /// </summary>
        [Text("Categorias de serviço - Consultar", "Service categories - View")]
        ServiceCategoryListEntity = 204,
        [Text("Categorias de serviço - Editar", "Service categories - Edit")]
        ServiceCategoryEditInformation = 205,
        [Text("Tipos de serviço - Consultar", "Service types - View")]
        ServiceTypeListEntity = 206,
        [Text("Tipos de serviço - Editar", "Service types - Edit")]
        ServiceTypeEditInformation = 207,
        [Text("Tipos de relação de serviço - Consultar", "Service related types - View")]
        ServiceRelatedTypeListEntity = 208,
        [Text("Tipos de relação de serviço - Editar", "Service related types - Edit")]
        ServiceRelatedTypeEditInformation = 209,
        [Text("Tipos de resultado - Consultar", "Result types - View")]
        ResultTypeListEntity = 210,
        [Text("Tipos de resultado - Editar", "Result types - Edit")]
        ResultTypeEditInformation = 211,

        // Points of care
        [Text("Pontos de atendimento - Criar registo", "Points of care - Creating")]
        Creating = 301,
        /// <summary>
        /// Channel types (304, 305) get create and update ids but no state-change id, unlike points
        /// of care (301-303).
        /// </summary>
        [Text("Pontos de atendimento - Atualizar", "Points of care - Updating")]
        Updating = 302,
        [Text("Pontos de atendimento - Alterar estado", "Points of care - State changing")]
        StateChanging = 303,
        [Text("Tipos de canal - Criar", "Channel types - Create")]
        ChannelTypeCreating = 304,
        [Text("Tipos de canal - Atualizar", "Channel types - Update")]
        ChannelTypeUpdating = 305,

        // Locations
        [Text("Localizações - Só leitura", "Locations - Read only")]
        ReadOnly = 401,
        /// <summary>
        /// Four location levels by label, from 401 read only to 404 full administration; 403 limits
        /// read and write to assigned locations.
        /// </summary>
        [Text("Localizações - Leitura e escrita", "Locations - Read and write")]
        ReadWrite = 402,
        [Text("Localizações - Leitura e escrita das atribuídas", "Locations - Read and write assigned")]
        ReadWriteAssigned = 403,
        [Text("Localizações - Administração total", "Locations - Full administration")]
        FullAdmin = 404,

        // Settings and parameters
        [Text("Plataforma - Consultar configurações", "Platform - View settings")]
        ManagingPlatformView = 501,
        /// <summary>
        /// By their Text, 501/502 split viewing from managing platform settings, as 503/504 do for
        /// parameters.
        /// </summary>
        [Text("Plataforma - Gerir configurações", "Platform - Manage settings")]
        ManagingPlatformDlete = 502,
        [Text("Parâmetros - Consultar", "Parameters - View")]
        SETTINGS_GET = 503,
        [Text("Parâmetros - Alterar", "Parameters - Change")]
        SETTINGS_SET = 504,

        // Profiles
        [Text("Perfis - Administrar", "Profiles - Administer")]
        ProfileAdmin = 601,
        /// <summary>
        /// 603-607 each cover the permissions of one area named in the label.
        /// </summary>
        [Text("Perfis - Consultar", "Profiles - View")]
        PublicProfileViewer = 602,
        [Text("Permissões de utilizadores", "Users permissions")]
        UsersPermissions = 603,
        [Text("Permissões de mapa de administração", "Administration map permissions")]
        AdminMapPermissions = 604,
        [Text("Permissões de perfis", "Profiles permissions")]
        ProfilesPermissions = 605,
        [Text("Permissões de comerciantes", "Merchants permissions")]
        MerchantsPermissions = 606,
        [Text("Permissões de empresas", "Companies permissions")]
        CompaniesPermissions = 607,

        // Users
        [Text("Utilizadores - Consultar", "Users - View")]
        USERVIEW = 701,
        /// <summary>
        /// Users: 701 view, 702 modify, 703 manage.
        /// </summary>
        [Text("Utilizadores - Modificar", "Users - Modify")]
        USERMODIFY = 702,
        [Text("Utilizadores - Gerir", "Users - Manage")]
        ManageUsers = 703,

        // Tasks
        [Text("Tarefas", "Tasks")]
        TASKS = 801,
        /// <summary>
        /// In 8xx the tens digit is the task family (0 general, 1 association, 2 end term). General
        /// tasks start their actions at 2 (802 search to 806 delete) but the others start at 1, so
        /// end-term modify is 820 + 4 = 824 while general modify is 805.
        /// </summary>
        [Text("Tarefas - Pesquisar", "Tasks - Search")]
        TASKSEARCH = 802,
        [Text("Tarefas - Consultar", "Tasks - View")]
        TASKVIEW = 803,
        [Text("Tarefas - Criar", "Tasks - Create")]
        TASKCREATE = 804,
        [Text("Tarefas - Modificar", "Tasks - Modify")]
        TASKMODIFY = 805,
        [Text("Tarefas - Eliminar", "Tasks - Delete")]
        TASKDELETE = 806,
        [Text("Tarefas de associação - Pesquisar", "Association tasks - Search")]
        TASKASSOCIATIONSEARCH = 811,
        [Text("Tarefas de associação - Consultar", "Association tasks - View")]
        TASKASSOCIATIONVIEW = 812,
        [Text("Tarefas de associação - Criar", "Association tasks - Create")]
        TASKASSOCIATIONCREATE = 813,
        [Text("Tarefas de associação - Modificar", "Association tasks - Modify")]
        TASKASSOCIATIONMODIFY = 814,
        [Text("Tarefas de associação - Eliminar", "Association tasks - Delete")]
        TASKASSOCIATIONDELETE = 815,
        [Text("Tarefas de fim de prazo - Pesquisar", "End term tasks - Search")]
        TASKENDTERMSEARCH = 821,
        [Text("Tarefas de fim de prazo - Consultar", "End term tasks - View")]
        TASKENDTERMVIEW = 822,
        [Text("Tarefas de fim de prazo - Criar", "End term tasks - Create")]
        TASKENDTERMCREATE = 823,
        [Text("Tarefas de fim de prazo - Modificar", "End term tasks - Modify")]
        TASKENDTERMMODIFY = 824,
        /// <summary>
        /// 825 is the highest task id; only TREEVIEWMODIFY, 901, is larger in the enum.
        /// </summary>
        [Text("Tarefas de fim de prazo - Eliminar", "End term tasks - Delete")]
        TASKENDTERMDELETE = 825,

        // Tree view
        [Text("Árvore - Modificar", "Tree view - Modify")]
        TREEVIEWMODIFY = 901,
    }
}
