-- Tables of the data model (the entities of the Data part), with their primary keys and unique
-- indexes; foreign keys and their indexes follow in 04_Create_FK.sql. Each statement ends with $$,
-- and each script here ends right after its last $$: MySqlScript fails on one character after it.

CREATE TABLE `attachments` (
    `PK_Attachment_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Mime` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Size` int NOT NULL,
    `Data` MediumBlob NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Attachments` PRIMARY KEY (`PK_Attachment_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `auth_clients` (
    `PK_Client_Id` char(36) COLLATE ascii_general_ci NOT NULL,
    `Client_Secret` char(36) COLLATE ascii_general_ci NOT NULL,
    `Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Redirect_Url` varchar(2048) CHARACTER SET utf8mb4 NULL,
    `Active` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Auth_Clients` PRIMARY KEY (`PK_Client_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `business_events` (
    `PK_Business_Event_Id` int NOT NULL AUTO_INCREMENT,
    `Business_Event_Level_1` varchar(1024) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Business_Events` PRIMARY KEY (`PK_Business_Event_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `channel_types` (
    `PK_Channel_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Channel_Types` PRIMARY KEY (`PK_Channel_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `contact_scopes` (
    `PK_Contact_Scope_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Contact_Scopes` PRIMARY KEY (`PK_Contact_Scope_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `contact_types` (
    `PK_Contact_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Contact_Types` PRIMARY KEY (`PK_Contact_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `days` (
    `PK_Day_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Days` PRIMARY KEY (`PK_Day_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `division_types` (
    `PK_Division_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Division_Types` PRIMARY KEY (`PK_Division_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `document_types` (
    `PK_Document_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Document_Types` PRIMARY KEY (`PK_Document_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `economic_activities` (
    `PK_Economic_Activity_Id` int NOT NULL AUTO_INCREMENT,
    `CAE_Section` varchar(2) CHARACTER SET utf8mb4 NULL,
    `CAE_Division` int NULL,
    `CAE_Group` int NULL,
    `CAE_Class` int NULL,
    `CAE_Subclass` int NULL,
    `CAE_Designation` varchar(512) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Economic_Activities` PRIMARY KEY (`PK_Economic_Activity_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `holidays` (
    `PK_Holiday_Id` int NOT NULL AUTO_INCREMENT,
    `Holiday` datetime NULL,
    `Holiday_Text` varchar(1024) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Holidays` PRIMARY KEY (`PK_Holiday_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `import_status` (
    `PK_Import_Status_Id` varchar(255) CHARACTER SET utf8mb4 NOT NULL,
    `FK_User_Id` int NOT NULL,
    `Created_Date` datetime(6) NOT NULL,
    `Status` int NOT NULL,
    `Total_Objects` int NOT NULL,
    `Errors` longtext CHARACTER SET utf8mb4 NULL,
    `Filename_Initial` longtext CHARACTER SET utf8mb4 NULL,
    `Filename_Final` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Import_Status` PRIMARY KEY (`PK_Import_Status_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `life_events` (
    `PK_Life_Event_Id` int NOT NULL AUTO_INCREMENT,
    `Life_Event_Level_1` varchar(1024) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Life_Events` PRIMARY KEY (`PK_Life_Event_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `location_types` (
    `PK_Location_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Location_Types` PRIMARY KEY (`PK_Location_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `notifications` (
    `PK_Notification_Id` int NOT NULL AUTO_INCREMENT,
    `Message_Title` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Message_Body` varchar(1024) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Notifications` PRIMARY KEY (`PK_Notification_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `organization_related_types` (
    `PK_Organization_Related_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Organization_Related_Types` PRIMARY KEY (`PK_Organization_Related_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `organization_types` (
    `PK_Organization_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Organization_Level` int NOT NULL,
    `FK_Organization_Type_Id` int NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Organization_Types` PRIMARY KEY (`PK_Organization_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `parameters` (
    `PK_Parameter_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Value` longtext CHARACTER SET utf8mb4 NULL,
    `Unity` tinyint unsigned NULL,
    `Group` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Notes` varchar(512) CHARACTER SET utf8mb4 NULL,
    `Field` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Parameters` PRIMARY KEY (`PK_Parameter_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `permissions` (
    `PK_Permission_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Permissions` PRIMARY KEY (`PK_Permission_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `profiles` (
    `PK_Profile_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Profiles` PRIMARY KEY (`PK_Profile_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `recipient_types` (
    `PK_Recipient_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Recipient_Types` PRIMARY KEY (`PK_Recipient_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `record_state_types` (
    `PK_Record_State_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Record_State_Types` PRIMARY KEY (`PK_Record_State_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `refusal_types` (
    `PK_Refusal_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Refusal_Types` PRIMARY KEY (`PK_Refusal_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `result_types` (
    `PK_Result_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Result_Types` PRIMARY KEY (`PK_Result_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `round_types` (
    `PK_Round_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Round_Types` PRIMARY KEY (`PK_Round_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `schedules` (
    `PK_Schedule_Id` int NOT NULL AUTO_INCREMENT,
    `Opening` datetime NOT NULL,
    `Closing` datetime NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Schedules` PRIMARY KEY (`PK_Schedule_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_categories` (
    `PK_Service_Category_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `FK_Service_Category_Parent_Id` int NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Service_Categories` PRIMARY KEY (`PK_Service_Category_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_groupings` (
    `PK_Service_Grouping_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Service_Groupings` PRIMARY KEY (`PK_Service_Grouping_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_related_types` (
    `PK_Service_Related_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Service_Related_Types` PRIMARY KEY (`PK_Service_Related_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_types` (
    `PK_Service_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Service_Types` PRIMARY KEY (`PK_Service_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `users` (
    `PK_User_Id` int NOT NULL AUTO_INCREMENT,
    `Username` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Email` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Display_Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Password` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Is_GRA_User` tinyint(1) NOT NULL,
    `Wrong_Tries` int NOT NULL,
    `Blocked` tinyint(1) NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Notification_System` tinyint(1) NOT NULL,
    `Notification_Email` tinyint(1) NOT NULL,
    `Last_Login` datetime NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Users` PRIMARY KEY (`PK_User_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `legislations` (
    `PK_Legislation_Id` int NOT NULL AUTO_INCREMENT,
    `Code` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Url` varchar(2048) CHARACTER SET utf8mb4 NULL,
    `FK_Document_Attachment_Id` int NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Legislations` PRIMARY KEY (`PK_Legislation_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `object_types` (
    `PK_Object_Type_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `FK_Icon_Attachment_Id` int NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Object_Types` PRIMARY KEY (`PK_Object_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `reports` (
    `PK_Report_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `FK_Attachment_Id` int NOT NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Reports` PRIMARY KEY (`PK_Report_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `business_event_texts` (
    `PK_Business_Event_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Business_Event_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Business_Event_Level_1` varchar(1024) CHARACTER SET utf8mb4 NULL,
    `Business_Event_Level_2` varchar(1024) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Business_Event_Texts` PRIMARY KEY (`PK_Business_Event_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `channel_type_texts` (
    `PK_Channel_Type_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Channel_Type_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Channel_Type_Texts` PRIMARY KEY (`PK_Channel_Type_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `contact_scope_texts` (
    `PK_Contact_Scope_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Contact_Scope_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Contact_Scope_Texts` PRIMARY KEY (`PK_Contact_Scope_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `contact_type_texts` (
    `PK_Contact_Type_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Contact_Type_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Contact_Type_Texts` PRIMARY KEY (`PK_Contact_Type_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `division_type_texts` (
    `PK_Division_Type_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Division_Type_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Division_Type_Texts` PRIMARY KEY (`PK_Division_Type_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `divisions` (
    `PK_Division_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Division_Type_Id` int NOT NULL,
    `FK_Division_Id` int NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Divisions` PRIMARY KEY (`PK_Division_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `document_type_texts` (
    `PK_Document_Type_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Document_Type_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Document_Type_Texts` PRIMARY KEY (`PK_Document_Type_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `economic_activity_texts` (
    `PK_Economic_Activity_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Economic_Activities_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Designation` varchar(512) CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Economic_Activity_Texts` PRIMARY KEY (`PK_Economic_Activity_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `holiday_texts` (
    `PK_Holiday_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Holiday_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Holiday_Text` varchar(1024) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Holiday_Texts` PRIMARY KEY (`PK_Holiday_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `life_event_texts` (
    `PK_Life_Event_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Life_Event_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Life_Event_Level_1` varchar(1024) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Life_Event_Texts` PRIMARY KEY (`PK_Life_Event_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `location_type_texts` (
    `PK_Location_Type_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Location_Type_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Location_Type_Texts` PRIMARY KEY (`PK_Location_Type_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `organization_related_type_texts` (
    `PK_Organization_Related_Type_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Organization_Related_Type_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Organization_Related_Type_Texts` PRIMARY KEY (`PK_Organization_Related_Type_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `organization_type_texts` (
    `PK_Organization_Type_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Organization_Type_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Organization_Type_Texts` PRIMARY KEY (`PK_Organization_Type_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `organization_types_children` (
    `FK_Organization_Type_Id` int NOT NULL,
    `FK_Organization_Children_Type_Id` int NOT NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Organization_Types_Children` PRIMARY KEY (`FK_Organization_Type_Id`, `FK_Organization_Children_Type_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `parameters_texts` (
    `PK_Parameter_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Parameter_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Parameters_Texts` PRIMARY KEY (`PK_Parameter_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `permissions_texts` (
    `PK_Permission_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Permission_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Permissions_Texts` PRIMARY KEY (`PK_Permission_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `profiles_permissions` (
    `FK_Profile_Id` int NOT NULL,
    `FK_Permission_Id` int NOT NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    CONSTRAINT `PK_Profiles_Permissions` PRIMARY KEY (`FK_Profile_Id`, `FK_Permission_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `recipient_type_texts` (
    `PK_Recipient_Type_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Recipient_Type_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Recipient_Type_Texts` PRIMARY KEY (`PK_Recipient_Type_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `record_state_type_texts` (
    `PK_Record_State_Type_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Record_State_Type_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Record_State_Type_Texts` PRIMARY KEY (`PK_Record_State_Type_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `refusal_type_texts` (
    `PK_Refusal_Type_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Refusal_Type_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Refusal_Type_Texts` PRIMARY KEY (`PK_Refusal_Type_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `result_type_texts` (
    `PK_Result_Type_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Result_Type_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Result_Type_Texts` PRIMARY KEY (`PK_Result_Type_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `costs` (
    `PK_Cost_Id` int NOT NULL AUTO_INCREMENT,
    `Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Tax` int NOT NULL,
    `Condition` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Formula` varchar(128) CHARACTER SET utf8mb4 NULL,
    `FK_Round_Type_Id` int NOT NULL,
    `Round_Decimal` tinyint unsigned NOT NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Costs` PRIMARY KEY (`PK_Cost_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_category_texts` (
    `PK_Service_Category_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Service_Category_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Service_Category_Texts` PRIMARY KEY (`PK_Service_Category_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_grouping_texts` (
    `PK_Service_Grouping_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Service_Grouping_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Service_Grouping_Texts` PRIMARY KEY (`PK_Service_Grouping_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_related_type_texts` (
    `PK_Service_Related_Type_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Service_Related_Type_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Service_Related_Type_Texts` PRIMARY KEY (`PK_Service_Related_Type_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_type_texts` (
    `PK_Service_Type_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Service_Type_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Service_Type_Texts` PRIMARY KEY (`PK_Service_Type_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `notification_users` (
    `PK_Notification_User_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Notification_Id` int NOT NULL,
    `FK_Source_User_Id` int NOT NULL,
    `FK_Target_User_Id` int NOT NULL,
    `Notification_Readed` tinyint(1) NOT NULL,
    `Notification_System` tinyint(1) NULL,
    `Notification_Email` tinyint(1) NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Notification_Users` PRIMARY KEY (`PK_Notification_User_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `users_profiles` (
    `FK_User_Id` int NOT NULL,
    `FK_Profile_Id` int NOT NULL,
    `Organization_Id` int NOT NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    CONSTRAINT `PK_Users_Profiles` PRIMARY KEY (`FK_User_Id`, `FK_Profile_Id`, `Organization_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `legislation_texts` (
    `PK_Legislation_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Legislation_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Legislation_Texts` PRIMARY KEY (`PK_Legislation_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_rules` (
    `PK_Service_Rule_Id` int NOT NULL AUTO_INCREMENT,
    `Code` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(256) CHARACTER SET utf8mb4 NULL,
    `FK_Legislation_Id` int NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Service_Rules` PRIMARY KEY (`PK_Service_Rule_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `check_lists` (
    `PK_Check_List_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Object_Type_Id` int NOT NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Order` int NOT NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Check_Lists` PRIMARY KEY (`PK_Check_List_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `object_type_texts` (
    `PK_Object_Type_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Object_Type_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Object_Type_Texts` PRIMARY KEY (`PK_Object_Type_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_rule_texts` (
    `PK_Service_Rule_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Service_Rule_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Service_Rule_Texts` PRIMARY KEY (`PK_Service_Rule_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `check_list_texts` (
    `PK_Check_List_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Check_List_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Question` longtext CHARACTER SET utf8mb4 NULL,
    `Default_Answer` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Check_List_Texts` PRIMARY KEY (`PK_Check_List_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `addresses` (
    `PK_Address_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Location_Id` int NULL,
    `FK_Location_Version` int NULL,
    `FK_Division_Id` int NULL,
    `Zip_Code` varchar(8) CHARACTER SET utf8mb4 NULL,
    `FK_Island_Id` int NULL,
    `FK_County_Id` int NULL,
    `FK_Parish_Id` int NULL,
    `Locality` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Address` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Latitude` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Longitude` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Addresses` PRIMARY KEY (`PK_Address_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `channels` (
    `PK_Channel_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Channel_Type_Id` int NULL,
    `FK_Address_Id` int NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Channels` PRIMARY KEY (`PK_Channel_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `organizations` (
    `PK_Organization_Id` int NOT NULL,
    `PK_Organization_Version` int NOT NULL,
    `Organization_Active` tinyint(1) NOT NULL,
    `Fk_Organization_Parent_Id` int NULL,
    `Fk_Organization_Parent_Version` int NULL,
    `NIPC` varchar(16) CHARACTER SET utf8mb4 NULL,
    `FK_Organization_Type_Id` int NULL,
    `FK_Economic_Activity_Id` int NULL,
    `Group_Name` int NULL,
    `FK_Icon_Attachment_Id` int NULL,
    `FK_Division_Type_Id` int NULL,
    `FK_Division_Id` int NULL,
    `FK_Address_Id` int NULL,
    `Can_Have_Services` tinyint(1) NULL,
    `Can_Have_Points_Of_Care` tinyint(1) NULL,
    `National` tinyint(1) NULL,
    `Import_Id` int NULL,
    `Tree_Order` int NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    `Code` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `FK_Record_State_Type_Id` int NOT NULL,
    `Start_Date` date NULL,
    `End_Date` date NULL,
    `Approved` datetime NULL,
    `FK_Approved_By` int NULL,
    `Approved_Version` int NULL,
    `In_History` tinyint(1) NOT NULL,
    `Generic_1` longtext CHARACTER SET utf8mb4 NULL,
    `Generic_2` longtext CHARACTER SET utf8mb4 NULL,
    `Generic_3` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Organizations` PRIMARY KEY (`PK_Organization_Id`, `PK_Organization_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `channels_schedules_days` (
    `FK_Channel_Id` int NOT NULL,
    `FK_Schedule_Id` int NOT NULL,
    `FK_Day_Id` int NOT NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Channels_Schedules_Days` PRIMARY KEY (`FK_Channel_Id`, `FK_Schedule_Id`, `FK_Day_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `locations` (
    `PK_Location_Id` int NOT NULL,
    `PK_Location_Version` int NOT NULL,
    `Location_Active` tinyint(1) NOT NULL,
    `FK_Division_Id` int NULL,
    `FK_Location_Type_Id` int NULL,
    `Fk_Organization_Parent_Id` int NULL,
    `Fk_Organization_Parent_Version` int NULL,
    `Zip_Code` varchar(8) CHARACTER SET utf8mb4 NULL,
    `FK_Island_Id` int NULL,
    `FK_County_Id` int NULL,
    `FK_Parish_Id` int NULL,
    `Locality` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Address` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Latitude` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Longitude` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Import_Id` int NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    `Code` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `FK_Record_State_Type_Id` int NOT NULL,
    `Start_Date` date NULL,
    `End_Date` date NULL,
    `Approved` datetime NULL,
    `FK_Approved_By` int NULL,
    `Approved_Version` int NULL,
    `In_History` tinyint(1) NOT NULL,
    `Generic_1` longtext CHARACTER SET utf8mb4 NULL,
    `Generic_2` longtext CHARACTER SET utf8mb4 NULL,
    `Generic_3` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Locations` PRIMARY KEY (`PK_Location_Id`, `PK_Location_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `organization_external_system` (
    `FK_Organization_Id` int NOT NULL,
    `FK_Organization_Version` int NOT NULL,
    `PK_Organization_External_Id` int NOT NULL,
    `External_System_Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Organization_External_System` PRIMARY KEY (`FK_Organization_Id`, `FK_Organization_Version`, `PK_Organization_External_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `organization_refusal` (
    `PK_Organization_Refusal_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Organization_Id` int NOT NULL,
    `FK_Organization_Version` int NOT NULL,
    `FK_Refusal_Type_Id` int NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Refusal_Date` datetime NOT NULL,
    `FK_Refusal_By` int NOT NULL,
    CONSTRAINT `PK_Organization_Refusal` PRIMARY KEY (`PK_Organization_Refusal_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `organization_related` (
    `PK_Organization_Related_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Organization_Id` int NOT NULL,
    `FK_Organization_Version` int NOT NULL,
    `FK_Organization_Related_Id` int NOT NULL,
    `FK_Organization_Related_Version` int NOT NULL,
    `FK_Organization_Related_Type_Id` int NOT NULL,
    CONSTRAINT `PK_Organization_Related` PRIMARY KEY (`PK_Organization_Related_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `organization_texts` (
    `PK_Organization_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Organization_Id` int NOT NULL,
    `FK_Organization_Version` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Abreviation` varchar(16) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Legislation` varchar(512) CHARACTER SET utf8mb4 NULL,
    `Mission` varchar(512) CHARACTER SET utf8mb4 NULL,
    `Manager_Role_Description` varchar(512) CHARACTER SET utf8mb4 NULL,
    `Keywords` longtext CHARACTER SET utf8mb4 NULL,
    `Version_Comments` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Organization_Texts` PRIMARY KEY (`PK_Organization_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `organizations_organizations` (
    `FK_Organization_Id` int NOT NULL,
    `FK_Organization_Version` int NOT NULL,
    `FK_Organization_Parent_Id` int NOT NULL,
    `FK_Organization_Parent_Version` int NOT NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    `FK_Record_State_Type_Id` int NOT NULL,
    `FK_Parent_Record_State_Type_Id` int NOT NULL,
    `Created_Date` datetime NOT NULL,
    `Approved_Date` datetime NULL,
    `Obsoleted_Date` datetime NULL,
    CONSTRAINT `PK_Organizations_Organizations` PRIMARY KEY (`FK_Organization_Id`, `FK_Organization_Version`, `FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `points_of_care` (
    `PK_Point_Of_Care_Id` int NOT NULL,
    `PK_Point_Of_Care_Version` int NOT NULL,
    `Point_Of_Care_Active` tinyint(1) NOT NULL,
    `FK_Channel_Id` int NULL,
    `FK_Address_Id` int NULL,
    `Fk_Organization_Parent_Id` int NULL,
    `Fk_Organization_Parent_Version` int NULL,
    `Import_Id` int NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    `Code` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `FK_Record_State_Type_Id` int NOT NULL,
    `Start_Date` date NULL,
    `End_Date` date NULL,
    `Approved` datetime NULL,
    `FK_Approved_By` int NULL,
    `Approved_Version` int NULL,
    `In_History` tinyint(1) NOT NULL,
    `Generic_1` longtext CHARACTER SET utf8mb4 NULL,
    `Generic_2` longtext CHARACTER SET utf8mb4 NULL,
    `Generic_3` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Points_Of_Care` PRIMARY KEY (`PK_Point_Of_Care_Id`, `PK_Point_Of_Care_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `services` (
    `PK_Service_Id` int NOT NULL,
    `PK_Service_Version` int NOT NULL,
    `Fk_Organization_Parent_Id` int NULL,
    `Fk_Organization_Parent_Version` int NULL,
    `FK_Diagram_Attachment_Id` int NULL,
    `FK_Service_Type_Id` int NULL,
    `FK_Service_Category_Id` int NULL,
    `FK_Service_Grouping_Id` int NULL,
    `FK_Life_Event_Id` int NULL,
    `FK_Business_Event_Id` int NULL,
    `FK_Economic_Activity_Id` int NULL,
    `Import_Id` int NULL,
    `Processing_Time_Years` int NULL,
    `Processing_Time_Months` int NULL,
    `Processing_Time_Days` int NULL,
    `Processing_Time_Hours` int NULL,
    `Processing_Time_Minutes` int NULL,
    `Processing_Time_Seconds` int NULL,
    `Processing_Time_Weeks` int NULL,
    `Cost` longtext CHARACTER SET utf8mb4 NULL,
    `Service_Active` tinyint(1) NOT NULL,
    `Service_Internal` tinyint(1) NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    `Code` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `FK_Record_State_Type_Id` int NOT NULL,
    `Start_Date` date NULL,
    `End_Date` date NULL,
    `Approved` datetime NULL,
    `FK_Approved_By` int NULL,
    `Approved_Version` int NULL,
    `In_History` tinyint(1) NOT NULL,
    `Generic_1` longtext CHARACTER SET utf8mb4 NULL,
    `Generic_2` longtext CHARACTER SET utf8mb4 NULL,
    `Generic_3` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Services` PRIMARY KEY (`PK_Service_Id`, `PK_Service_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `location_external_systems` (
    `FK_Location_Id` int NOT NULL,
    `FK_Location_Version` int NOT NULL,
    `PK_Location_External_Id` int NOT NULL,
    `External_System_Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Location_External_Systems` PRIMARY KEY (`FK_Location_Id`, `FK_Location_Version`, `PK_Location_External_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `location_refusal` (
    `PK_Location_Refusal_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Location_Id` int NOT NULL,
    `FK_Location_Version` int NOT NULL,
    `FK_Refusal_Type_Id` int NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Refusal_Date` datetime NOT NULL,
    `FK_Refusal_By` int NOT NULL,
    CONSTRAINT `PK_Location_Refusal` PRIMARY KEY (`PK_Location_Refusal_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `location_texts` (
    `PK_Location_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Location_Id` int NOT NULL,
    `FK_Location_Version` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(256) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Abreviation` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Version_Comments` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Location_Texts` PRIMARY KEY (`PK_Location_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `locations_organizations` (
    `FK_Location_Id` int NOT NULL,
    `FK_Location_Version` int NOT NULL,
    `FK_Organization_Parent_Id` int NOT NULL,
    `FK_Organization_Parent_Version` int NOT NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    `FK_Record_State_Type_Id` int NOT NULL,
    `FK_Parent_Record_State_Type_Id` int NOT NULL,
    `Created_Date` datetime NOT NULL,
    `Approved_Date` datetime NULL,
    `Obsoleted_Date` datetime NULL,
    CONSTRAINT `PK_Locations_Organizations` PRIMARY KEY (`FK_Location_Id`, `FK_Location_Version`, `FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `contacts` (
    `PK_Contact_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Contact_Scope_Id` int NOT NULL,
    `FK_Contact_Type_Id` int NOT NULL,
    `Contact_Value` varchar(255) CHARACTER SET utf8mb4 NULL,
    `FK_Organization_Id` int NULL,
    `FK_Organization_Version` int NULL,
    `FK_Point_Of_Care_Id` int NULL,
    `FK_Point_Of_Care_Version` int NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Contacts` PRIMARY KEY (`PK_Contact_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `point_of_care_external_systems` (
    `FK_Point_Of_Care_Id` int NOT NULL,
    `FK_Point_Of_Care_Version` int NOT NULL,
    `PK_Point_Of_Care_External_Id` int NOT NULL,
    `External_System_Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Point_Of_Care_External_Systems` PRIMARY KEY (`FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`, `PK_Point_Of_Care_External_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `point_of_care_refusal` (
    `PK_Point_Of_Care_Refusal_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Point_Of_Care_Id` int NOT NULL,
    `FK_Point_Of_Care_Version` int NOT NULL,
    `FK_Refusal_Type_Id` int NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Refusal_Date` datetime NOT NULL,
    `FK_Refusal_By` int NOT NULL,
    CONSTRAINT `PK_Point_Of_Care_Refusal` PRIMARY KEY (`PK_Point_Of_Care_Refusal_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `point_of_care_texts` (
    `PK_Point_Of_Care_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Point_Of_Care_Id` int NOT NULL,
    `FK_Point_Of_Care_Version` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Abreviation` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Keywords` longtext CHARACTER SET utf8mb4 NULL,
    `Pre_Conditions` longtext CHARACTER SET utf8mb4 NULL,
    `Opening_Hours` longtext CHARACTER SET utf8mb4 NULL,
    `Attendance_Restrictions` longtext CHARACTER SET utf8mb4 NULL,
    `Version_Comments` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Point_Of_Care_Texts` PRIMARY KEY (`PK_Point_Of_Care_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `points_of_care_organizations` (
    `FK_Point_Of_Care_Id` int NOT NULL,
    `FK_Point_Of_Care_Version` int NOT NULL,
    `FK_Organization_Parent_Id` int NOT NULL,
    `FK_Organization_Parent_Version` int NOT NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    `FK_Record_State_Type_Id` int NOT NULL,
    `FK_Parent_Record_State_Type_Id` int NOT NULL,
    `Created_Date` datetime NOT NULL,
    `Approved_Date` datetime NULL,
    `Obsoleted_Date` datetime NULL,
    `FK_Approved_By` int NULL,
    `FK_Obsoleted_By` int NULL,
    CONSTRAINT `PK_Points_Of_Care_Organizations` PRIMARY KEY (`FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`, `FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `documents` (
    `PK_Document_Id` int NOT NULL,
    `PK_Document_Version` int NOT NULL,
    `Document_Active` tinyint(1) NOT NULL,
    `FK_Document_Type_Id` int NULL,
    `FK_Attachment_Id` int NULL,
    `FK_Legislation_Id` int NULL,
    `Fk_Organization_Parent_Id` int NULL,
    `Fk_Organization_Parent_Version` int NULL,
    `Fk_Document_Parent_Id` int NULL,
    `Fk_Document_Parent_Version` int NULL,
    `Fk_Service_Parent_Id` int NULL,
    `Fk_Service_Parent_Version` int NULL,
    `Import_Id` int NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    `Code` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `FK_Record_State_Type_Id` int NOT NULL,
    `Start_Date` date NULL,
    `End_Date` date NULL,
    `Approved` datetime NULL,
    `FK_Approved_By` int NULL,
    `Approved_Version` int NULL,
    `In_History` tinyint(1) NOT NULL,
    `Generic_1` longtext CHARACTER SET utf8mb4 NULL,
    `Generic_2` longtext CHARACTER SET utf8mb4 NULL,
    `Generic_3` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Documents` PRIMARY KEY (`PK_Document_Id`, `PK_Document_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `recipients` (
    `PK_Recipient_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Service_Id` int NULL,
    `FK_Service_Version` int NULL,
    `FK_Recipient_Type_Id` int NULL,
    `Code` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Information_Level` tinyint(1) NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Recipients` PRIMARY KEY (`PK_Recipient_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_external_requirements` (
    `PK_External_Requirement_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Service_Id` int NOT NULL,
    `FK_Service_Version` int NOT NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Value` tinyint(1) NULL,
    CONSTRAINT `PK_Service_External_Requirements` PRIMARY KEY (`PK_External_Requirement_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_external_systems` (
    `FK_Service_Id` int NOT NULL,
    `FK_Service_Version` int NOT NULL,
    `PK_Service_External_Id` int NOT NULL,
    `External_System_Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Service_External_Systems` PRIMARY KEY (`FK_Service_Id`, `FK_Service_Version`, `PK_Service_External_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_refusal` (
    `PK_Service_Refusal_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Service_Id` int NOT NULL,
    `FK_Service_Version` int NOT NULL,
    `FK_Refusal_Type_Id` int NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Refusal_Date` datetime NOT NULL,
    `FK_Refusal_By` int NOT NULL,
    CONSTRAINT `PK_Service_Refusal` PRIMARY KEY (`PK_Service_Refusal_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_related` (
    `PK_Service_Related_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Service_Id` int NOT NULL,
    `FK_Service_Version` int NOT NULL,
    `FK_Service_Related_Type_Id` int NOT NULL,
    CONSTRAINT `PK_Service_Related` PRIMARY KEY (`PK_Service_Related_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_support` (
    `PK_Service_Id` int NOT NULL,
    `PK_Service_Version` int NOT NULL,
    `State_Support` tinyint(1) NOT NULL,
    `Url` varchar(2048) CHARACTER SET utf8mb4 NULL,
    `External_System_Id` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Process_Id` varchar(128) CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Service_Support` PRIMARY KEY (`PK_Service_Id`, `PK_Service_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_texts` (
    `PK_Service_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Service_Id` int NOT NULL,
    `FK_Service_Version` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Abreviation` varchar(16) CHARACTER SET utf8mb4 NULL,
    `Service_Procedure` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Keywords` longtext CHARACTER SET utf8mb4 NULL,
    `Version_Comments` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Service_Texts` PRIMARY KEY (`PK_Service_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `service_virtual` (
    `PK_Service_Id` int NOT NULL,
    `PK_Service_Version` int NOT NULL,
    `Virtual` tinyint(1) NOT NULL,
    `Url` varchar(2048) CHARACTER SET utf8mb4 NULL,
    `External_System_Id` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Process_Id` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Can_Executed_By_Third_Party` tinyint(1) NULL,
    CONSTRAINT `PK_Service_Virtual` PRIMARY KEY (`PK_Service_Id`, `PK_Service_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `services_legislations` (
    `FK_Service_Id` int NOT NULL,
    `FK_Service_Version` int NOT NULL,
    `FK_Legislation_Id` int NOT NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Services_Legislations` PRIMARY KEY (`FK_Service_Id`, `FK_Service_Version`, `FK_Legislation_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `services_organizations` (
    `FK_Service_Id` int NOT NULL,
    `FK_Service_Version` int NOT NULL,
    `FK_Organization_Parent_Id` int NOT NULL,
    `FK_Organization_Parent_Version` int NOT NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    `FK_Record_State_Type_Id` int NOT NULL,
    `FK_Parent_Record_State_Type_Id` int NOT NULL,
    `Created_Date` datetime NOT NULL,
    `Approved_Date` datetime NULL,
    `Obsoleted_Date` datetime NULL,
    CONSTRAINT `PK_Services_Organizations` PRIMARY KEY (`FK_Service_Id`, `FK_Service_Version`, `FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `services_points_of_care` (
    `FK_Service_Id` int NOT NULL,
    `FK_Service_Version` int NOT NULL,
    `FK_Point_Of_Care_Id` int NOT NULL,
    `FK_Point_Of_Care_Version` int NOT NULL,
    `FK_Record_State_Type_Id` int NOT NULL,
    `FK_External_Record_State_Type_Id` int NULL,
    `Cost_Id` int NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    `Created_Date` datetime NOT NULL,
    `Approved_Date` datetime NULL,
    `External_Approved_Date` datetime NULL,
    `Obsoleted_Date` datetime NULL,
    `FK_Approved_By` int NULL,
    `FK_Obsoleted_By` int NULL,
    `FK_Created_By` int NOT NULL,
    `FK_Updated_By` int NULL,
    CONSTRAINT `PK_Services_Points_Of_Care` PRIMARY KEY (`FK_Service_Id`, `FK_Service_Version`, `FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `services_service_rules` (
    `FK_Service_Id` int NOT NULL,
    `FK_Service_Version` int NOT NULL,
    `FK_Service_Rule_Id` int NOT NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Services_Service_Rules` PRIMARY KEY (`FK_Service_Id`, `FK_Service_Version`, `FK_Service_Rule_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `document_external_systems` (
    `FK_Document_Id` int NOT NULL,
    `FK_Document_Version` int NOT NULL,
    `PK_Document_External_Id` int NOT NULL,
    `External_System_Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Document_External_Systems` PRIMARY KEY (`FK_Document_Id`, `FK_Document_Version`, `PK_Document_External_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `document_refusal` (
    `PK_Document_Refusal_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Document_Id` int NOT NULL,
    `FK_Document_Version` int NOT NULL,
    `FK_Refusal_Type_Id` int NOT NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Refusal_Date` datetime NOT NULL,
    `FK_Refusal_By` int NOT NULL,
    CONSTRAINT `PK_Document_Refusal` PRIMARY KEY (`PK_Document_Refusal_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `document_texts` (
    `PK_Document_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Document_Id` int NOT NULL,
    `FK_Document_Version` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    `Abreviation` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Legislation` longtext CHARACTER SET utf8mb4 NULL,
    `Keywords` longtext CHARACTER SET utf8mb4 NULL,
    `Version_Comments` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Document_Texts` PRIMARY KEY (`PK_Document_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `documents_documents` (
    `FK_Document_Id` int NOT NULL,
    `FK_Document_Version` int NOT NULL,
    `FK_Document_Parent_Id` int NOT NULL,
    `FK_Document_Parent_Version` int NOT NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    `FK_Record_State_Type_Id` int NOT NULL,
    `FK_Parent_Record_State_Type_Id` int NOT NULL,
    `Created_Date` datetime NOT NULL,
    `Approved_Date` datetime NULL,
    `Obsoleted_Date` datetime NULL,
    CONSTRAINT `PK_Documents_Documents` PRIMARY KEY (`FK_Document_Id`, `FK_Document_Version`, `FK_Document_Parent_Id`, `FK_Document_Parent_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `documents_organizations` (
    `FK_Document_Id` int NOT NULL,
    `FK_Document_Version` int NOT NULL,
    `FK_Organization_Parent_Id` int NOT NULL,
    `FK_Organization_Parent_Version` int NOT NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    `FK_Record_State_Type_Id` int NOT NULL,
    `FK_Parent_Record_State_Type_Id` int NOT NULL,
    `Created_Date` datetime NOT NULL,
    `Approved_Date` datetime NULL,
    `Obsoleted_Date` datetime NULL,
    CONSTRAINT `PK_Documents_Organizations` PRIMARY KEY (`FK_Document_Id`, `FK_Document_Version`, `FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `documents_services` (
    `FK_Document_Id` int NOT NULL,
    `FK_Document_Version` int NOT NULL,
    `FK_Service_Parent_Id` int NOT NULL,
    `FK_Service_Parent_Version` int NOT NULL,
    `Observations` longtext CHARACTER SET utf8mb4 NULL,
    `FK_Record_State_Type_Id` int NOT NULL,
    `FK_Parent_Record_State_Type_Id` int NOT NULL,
    `Created_Date` datetime NOT NULL,
    `Approved_Date` datetime NULL,
    `Obsoleted_Date` datetime NULL,
    `FK_Approved_By` int NULL,
    `FK_Obsoleted_By` int NULL,
    CONSTRAINT `PK_Documents_Services` PRIMARY KEY (`FK_Document_Id`, `FK_Document_Version`, `FK_Service_Parent_Id`, `FK_Service_Parent_Version`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `requirements` (
    `PK_Requirement_Id` int NOT NULL AUTO_INCREMENT,
    `Code` varchar(64) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `FK_Document_Attachment_Id` int NULL,
    `FK_Service_Id` int NULL,
    `FK_Service_Version` int NULL,
    `FK_Point_Of_Care_Id` int NULL,
    `FK_Point_Of_Care_Version` int NULL,
    `FK_Recipient_Id` int NULL,
    `FK_Result_Type_Id` int NULL,
    `FK_Document_Related_Attachment_Id` int NULL,
    `Created` datetime NOT NULL,
    `FK_Created_By` int NOT NULL,
    `Updated` datetime NULL,
    `FK_Updated_By` int NULL,
    `Active` tinyint(1) NOT NULL,
    `Deleted` tinyint(1) NOT NULL,
    CONSTRAINT `PK_Requirements` PRIMARY KEY (`PK_Requirement_Id`)
) CHARACTER SET=utf8mb4$$

CREATE TABLE `requirement_texts` (
    `PK_Requirement_Text_Id` int NOT NULL AUTO_INCREMENT,
    `FK_Requirement_Id` int NOT NULL,
    `Language` varchar(2) CHARACTER SET utf8mb4 NULL,
    `Name` varchar(255) CHARACTER SET utf8mb4 NULL,
    `Description` longtext CHARACTER SET utf8mb4 NULL,
    CONSTRAINT `PK_Requirement_Texts` PRIMARY KEY (`PK_Requirement_Text_Id`)
) CHARACTER SET=utf8mb4$$

CREATE UNIQUE INDEX `UQ__Paramete__737584F65D66FA3E` ON `parameters` (`Name`)$$

CREATE UNIQUE INDEX `UQ__Users__536C85E4AD32DE8F` ON `users` (`Username`)$$

CREATE UNIQUE INDEX `UQ__Users__A9D10534D5176261` ON `users` (`Email`)$$

-- Timer jobs run by the Hangfire timers: one row per job; a machine holds the job while Locked.
CREATE TABLE `timer_jobs` (
    `PK_Timer_Job_Id` varchar(128) CHARACTER SET utf8mb4 NOT NULL,
    `Locked` tinyint(1) NOT NULL,
    `Machine_Name` varchar(128) CHARACTER SET utf8mb4 NULL,
    `Locked_Date` datetime NULL,
    CONSTRAINT `PK_Timer_Jobs` PRIMARY KEY (`PK_Timer_Job_Id`)
) CHARACTER SET=utf8mb4$$