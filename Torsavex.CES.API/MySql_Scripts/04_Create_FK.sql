-- Foreign keys of the data model, with the indexes on their columns. Each statement ends with $$.

CREATE INDEX `IX_Addresses_FK_County_Id` ON `addresses` (`FK_County_Id`)$$

CREATE INDEX `IX_Addresses_FK_Division_Id` ON `addresses` (`FK_Division_Id`)$$

CREATE INDEX `IX_Addresses_FK_Island_Id` ON `addresses` (`FK_Island_Id`)$$

CREATE INDEX `IX_Addresses_FK_Location_Id_FK_Location_Version` ON `addresses` (`FK_Location_Id`, `FK_Location_Version`)$$

CREATE INDEX `IX_Addresses_FK_Parish_Id` ON `addresses` (`FK_Parish_Id`)$$

CREATE INDEX `IX_Business_Event_Texts_FK_Business_Event_Id` ON `business_event_texts` (`FK_Business_Event_Id`)$$

CREATE INDEX `IX_Channel_Type_Texts_FK_Channel_Type_Id` ON `channel_type_texts` (`FK_Channel_Type_Id`)$$

CREATE INDEX `IX_Channels_FK_Address_Id` ON `channels` (`FK_Address_Id`)$$

CREATE INDEX `IX_Channels_FK_Channel_Type_Id` ON `channels` (`FK_Channel_Type_Id`)$$

CREATE INDEX `IX_Channels_Schedules_Days_FK_Day_Id` ON `channels_schedules_days` (`FK_Day_Id`)$$

CREATE INDEX `IX_Channels_Schedules_Days_FK_Schedule_Id` ON `channels_schedules_days` (`FK_Schedule_Id`)$$

CREATE INDEX `IX_Check_List_Texts_FK_Check_List_Id` ON `check_list_texts` (`FK_Check_List_Id`)$$

CREATE INDEX `IX_Check_Lists_FK_Object_Type_Id` ON `check_lists` (`FK_Object_Type_Id`)$$

CREATE INDEX `IX_Contact_Scope_Texts_FK_Contact_Scope_Id` ON `contact_scope_texts` (`FK_Contact_Scope_Id`)$$

CREATE INDEX `IX_Contact_Type_Texts_FK_Contact_Type_Id` ON `contact_type_texts` (`FK_Contact_Type_Id`)$$

CREATE INDEX `IX_Contacts_FK_Contact_Scope_Id` ON `contacts` (`FK_Contact_Scope_Id`)$$

CREATE INDEX `IX_Contacts_FK_Contact_Type_Id` ON `contacts` (`FK_Contact_Type_Id`)$$

CREATE INDEX `IX_Contacts_FK_Organization_Id_FK_Organization_Version` ON `contacts` (`FK_Organization_Id`, `FK_Organization_Version`)$$

CREATE INDEX `IX_Contacts_FK_Point_Of_Care_Id_FK_Point_Of_Care_Version` ON `contacts` (`FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`)$$

CREATE INDEX `IX_Costs_FK_Round_Type_Id` ON `costs` (`FK_Round_Type_Id`)$$

CREATE INDEX `IX_Division_Type_Texts_FK_Division_Type_Id` ON `division_type_texts` (`FK_Division_Type_Id`)$$

CREATE INDEX `IX_Divisions_FK_Division_Id` ON `divisions` (`FK_Division_Id`)$$

CREATE INDEX `IX_Divisions_FK_Division_Type_Id` ON `divisions` (`FK_Division_Type_Id`)$$

CREATE INDEX `IX_Document_Refusal_FK_Document_Id_FK_Document_Version` ON `document_refusal` (`FK_Document_Id`, `FK_Document_Version`)$$

CREATE INDEX `IX_Document_Refusal_FK_Refusal_By` ON `document_refusal` (`FK_Refusal_By`)$$

CREATE INDEX `IX_Document_Refusal_FK_Refusal_Type_Id` ON `document_refusal` (`FK_Refusal_Type_Id`)$$

CREATE INDEX `IX_Document_Texts_FK_Document_Id_FK_Document_Version` ON `document_texts` (`FK_Document_Id`, `FK_Document_Version`)$$

CREATE INDEX `IX_Document_Type_Texts_FK_Document_Type_Id` ON `document_type_texts` (`FK_Document_Type_Id`)$$

CREATE INDEX `IX_Documents_FK_Approved_By` ON `documents` (`FK_Approved_By`)$$

CREATE INDEX `IX_Documents_FK_Attachment_Id` ON `documents` (`FK_Attachment_Id`)$$

CREATE INDEX `IX_Documents_FK_Created_By` ON `documents` (`FK_Created_By`)$$

CREATE INDEX `IX_Documents_Fk_Document_Parent_Id_Fk_Document_Parent_Version` ON `documents` (`Fk_Document_Parent_Id`, `Fk_Document_Parent_Version`)$$

CREATE INDEX `IX_Documents_FK_Document_Type_Id` ON `documents` (`FK_Document_Type_Id`)$$

CREATE INDEX `IX_Documents_FK_Legislation_Id` ON `documents` (`FK_Legislation_Id`)$$

CREATE INDEX `IX_Documents_Fk_Organization_Parent_Id_Fk_Organization_Parent_V~` ON `documents` (`Fk_Organization_Parent_Id`, `Fk_Organization_Parent_Version`)$$

CREATE INDEX `IX_Documents_FK_Record_State_Type_Id` ON `documents` (`FK_Record_State_Type_Id`)$$

CREATE INDEX `IX_Documents_Fk_Service_Parent_Id_Fk_Service_Parent_Version` ON `documents` (`Fk_Service_Parent_Id`, `Fk_Service_Parent_Version`)$$

CREATE INDEX `IX_Documents_FK_Updated_By` ON `documents` (`FK_Updated_By`)$$

CREATE INDEX `IX_Documents_Documents_FK_Document_Parent_Id_FK_Document_Parent~` ON `documents_documents` (`FK_Document_Parent_Id`, `FK_Document_Parent_Version`)$$

CREATE INDEX `IX_Documents_Organizations_FK_Organization_Parent_Id_FK_Organiz~` ON `documents_organizations` (`FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`)$$

CREATE INDEX `IX_Documents_Services_FK_Service_Parent_Id_FK_Service_Parent_Ve~` ON `documents_services` (`FK_Service_Parent_Id`, `FK_Service_Parent_Version`)$$

CREATE INDEX `IX_Economic_Activity_Texts_FK_Economic_Activities_Id` ON `economic_activity_texts` (`FK_Economic_Activities_Id`)$$

CREATE INDEX `IX_Holiday_Texts_FK_Holiday_Id` ON `holiday_texts` (`FK_Holiday_Id`)$$

CREATE INDEX `IX_Legislation_Texts_FK_Legislation_Id` ON `legislation_texts` (`FK_Legislation_Id`)$$

CREATE INDEX `IX_Legislations_FK_Document_Attachment_Id` ON `legislations` (`FK_Document_Attachment_Id`)$$

CREATE INDEX `IX_Life_Event_Texts_FK_Life_Event_Id` ON `life_event_texts` (`FK_Life_Event_Id`)$$

CREATE INDEX `IX_Location_Refusal_FK_Location_Id_FK_Location_Version` ON `location_refusal` (`FK_Location_Id`, `FK_Location_Version`)$$

CREATE INDEX `IX_Location_Refusal_FK_Refusal_By` ON `location_refusal` (`FK_Refusal_By`)$$

CREATE INDEX `IX_Location_Refusal_FK_Refusal_Type_Id` ON `location_refusal` (`FK_Refusal_Type_Id`)$$

CREATE INDEX `IX_Location_Texts_FK_Location_Id_FK_Location_Version` ON `location_texts` (`FK_Location_Id`, `FK_Location_Version`)$$

CREATE INDEX `IX_Location_Type_Texts_FK_Location_Type_Id` ON `location_type_texts` (`FK_Location_Type_Id`)$$

CREATE INDEX `IX_Locations_FK_Approved_By` ON `locations` (`FK_Approved_By`)$$

CREATE INDEX `IX_Locations_FK_County_Id` ON `locations` (`FK_County_Id`)$$

CREATE INDEX `IX_Locations_FK_Created_By` ON `locations` (`FK_Created_By`)$$

CREATE INDEX `IX_Locations_FK_Division_Id` ON `locations` (`FK_Division_Id`)$$

CREATE INDEX `IX_Locations_FK_Island_Id` ON `locations` (`FK_Island_Id`)$$

CREATE INDEX `IX_Locations_FK_Location_Type_Id` ON `locations` (`FK_Location_Type_Id`)$$

CREATE INDEX `IX_Locations_Fk_Organization_Parent_Id_Fk_Organization_Parent_V~` ON `locations` (`Fk_Organization_Parent_Id`, `Fk_Organization_Parent_Version`)$$

CREATE INDEX `IX_Locations_FK_Parish_Id` ON `locations` (`FK_Parish_Id`)$$

CREATE INDEX `IX_Locations_FK_Record_State_Type_Id` ON `locations` (`FK_Record_State_Type_Id`)$$

CREATE INDEX `IX_Locations_FK_Updated_By` ON `locations` (`FK_Updated_By`)$$

CREATE INDEX `IX_Locations_Organizations_FK_Organization_Parent_Id_FK_Organiz~` ON `locations_organizations` (`FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`)$$

CREATE INDEX `IX_Locations_Organizations_FK_Parent_Record_State_Type_Id` ON `locations_organizations` (`FK_Parent_Record_State_Type_Id`)$$

CREATE INDEX `IX_Locations_Organizations_FK_Record_State_Type_Id` ON `locations_organizations` (`FK_Record_State_Type_Id`)$$

CREATE INDEX `IX_Notification_Users_FK_Notification_Id` ON `notification_users` (`FK_Notification_Id`)$$

CREATE INDEX `IX_Notification_Users_FK_Source_User_Id` ON `notification_users` (`FK_Source_User_Id`)$$

CREATE INDEX `IX_Notification_Users_FK_Target_User_Id` ON `notification_users` (`FK_Target_User_Id`)$$

CREATE INDEX `IX_Object_Type_Texts_FK_Object_Type_Id` ON `object_type_texts` (`FK_Object_Type_Id`)$$

CREATE INDEX `IX_Object_Types_FK_Icon_Attachment_Id` ON `object_types` (`FK_Icon_Attachment_Id`)$$

CREATE INDEX `IX_Organization_Refusal_FK_Organization_Id_FK_Organization_Vers~` ON `organization_refusal` (`FK_Organization_Id`, `FK_Organization_Version`)$$

CREATE INDEX `IX_Organization_Refusal_FK_Refusal_By` ON `organization_refusal` (`FK_Refusal_By`)$$

CREATE INDEX `IX_Organization_Refusal_FK_Refusal_Type_Id` ON `organization_refusal` (`FK_Refusal_Type_Id`)$$

CREATE INDEX `IX_Organization_Related_FK_Organization_Id_FK_Organization_Vers~` ON `organization_related` (`FK_Organization_Id`, `FK_Organization_Version`)$$

CREATE INDEX `IX_Organization_Related_FK_Organization_Related_Id_FK_Organizat~` ON `organization_related` (`FK_Organization_Related_Id`, `FK_Organization_Related_Version`)$$

CREATE INDEX `IX_Organization_Related_FK_Organization_Related_Type_Id` ON `organization_related` (`FK_Organization_Related_Type_Id`)$$

CREATE INDEX `IX_Organization_Related_Type_Texts_FK_Organization_Related_Type~` ON `organization_related_type_texts` (`FK_Organization_Related_Type_Id`)$$

CREATE INDEX `IX_Organization_Texts_FK_Organization_Id_FK_Organization_Version` ON `organization_texts` (`FK_Organization_Id`, `FK_Organization_Version`)$$

CREATE INDEX `IX_Organization_Type_Texts_FK_Organization_Type_Id` ON `organization_type_texts` (`FK_Organization_Type_Id`)$$

CREATE INDEX `IX_Organization_Types_FK_Organization_Type_Id` ON `organization_types` (`FK_Organization_Type_Id`)$$

CREATE INDEX `IX_Organization_Types_Children_FK_Organization_Children_Type_Id` ON `organization_types_children` (`FK_Organization_Children_Type_Id`)$$

CREATE INDEX `IX_Organizations_FK_Address_Id` ON `organizations` (`FK_Address_Id`)$$

CREATE INDEX `IX_Organizations_FK_Approved_By` ON `organizations` (`FK_Approved_By`)$$

CREATE INDEX `IX_Organizations_FK_Created_By` ON `organizations` (`FK_Created_By`)$$

CREATE INDEX `IX_Organizations_FK_Division_Id` ON `organizations` (`FK_Division_Id`)$$

CREATE INDEX `IX_Organizations_FK_Division_Type_Id` ON `organizations` (`FK_Division_Type_Id`)$$

CREATE INDEX `IX_Organizations_FK_Economic_Activity_Id` ON `organizations` (`FK_Economic_Activity_Id`)$$

CREATE INDEX `IX_Organizations_FK_Icon_Attachment_Id` ON `organizations` (`FK_Icon_Attachment_Id`)$$

CREATE INDEX `IX_Organizations_Fk_Organization_Parent_Id_Fk_Organization_Pare~` ON `organizations` (`Fk_Organization_Parent_Id`, `Fk_Organization_Parent_Version`)$$

CREATE INDEX `IX_Organizations_FK_Organization_Type_Id` ON `organizations` (`FK_Organization_Type_Id`)$$

CREATE INDEX `IX_Organizations_FK_Record_State_Type_Id` ON `organizations` (`FK_Record_State_Type_Id`)$$

CREATE INDEX `IX_Organizations_FK_Updated_By` ON `organizations` (`FK_Updated_By`)$$

CREATE INDEX `IX_Organizations_Organizations_FK_Organization_Parent_Id_FK_Org~` ON `organizations_organizations` (`FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`)$$

CREATE INDEX `IX_Organizations_Organizations_FK_Parent_Record_State_Type_Id` ON `organizations_organizations` (`FK_Parent_Record_State_Type_Id`)$$

CREATE INDEX `IX_Organizations_Organizations_FK_Record_State_Type_Id` ON `organizations_organizations` (`FK_Record_State_Type_Id`)$$

CREATE INDEX `IX_Parameters_Texts_FK_Parameter_Id` ON `parameters_texts` (`FK_Parameter_Id`)$$

CREATE INDEX `IX_Permissions_Texts_FK_Permission_Id` ON `permissions_texts` (`FK_Permission_Id`)$$

CREATE INDEX `IX_Point_Of_Care_Refusal_FK_Point_Of_Care_Id_FK_Point_Of_Care_V~` ON `point_of_care_refusal` (`FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`)$$

CREATE INDEX `IX_Point_Of_Care_Refusal_FK_Refusal_By` ON `point_of_care_refusal` (`FK_Refusal_By`)$$

CREATE INDEX `IX_Point_Of_Care_Refusal_FK_Refusal_Type_Id` ON `point_of_care_refusal` (`FK_Refusal_Type_Id`)$$

CREATE INDEX `IX_Point_Of_Care_Texts_FK_Point_Of_Care_Id_FK_Point_Of_Care_Ver~` ON `point_of_care_texts` (`FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`)$$

CREATE INDEX `IX_Points_Of_Care_FK_Address_Id` ON `points_of_care` (`FK_Address_Id`)$$

CREATE INDEX `IX_Points_Of_Care_FK_Approved_By` ON `points_of_care` (`FK_Approved_By`)$$

CREATE INDEX `IX_Points_Of_Care_FK_Channel_Id` ON `points_of_care` (`FK_Channel_Id`)$$

CREATE INDEX `IX_Points_Of_Care_FK_Created_By` ON `points_of_care` (`FK_Created_By`)$$

CREATE INDEX `IX_Points_Of_Care_Fk_Organization_Parent_Id_Fk_Organization_Par~` ON `points_of_care` (`Fk_Organization_Parent_Id`, `Fk_Organization_Parent_Version`)$$

CREATE INDEX `IX_Points_Of_Care_FK_Record_State_Type_Id` ON `points_of_care` (`FK_Record_State_Type_Id`)$$

CREATE INDEX `IX_Points_Of_Care_FK_Updated_By` ON `points_of_care` (`FK_Updated_By`)$$

CREATE INDEX `IX_Points_Of_Care_Organizations_FK_Organization_Parent_Id_FK_Or~` ON `points_of_care_organizations` (`FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`)$$

CREATE INDEX `IX_Points_Of_Care_Organizations_FK_Parent_Record_State_Type_Id` ON `points_of_care_organizations` (`FK_Parent_Record_State_Type_Id`)$$

CREATE INDEX `IX_Points_Of_Care_Organizations_FK_Record_State_Type_Id` ON `points_of_care_organizations` (`FK_Record_State_Type_Id`)$$

CREATE INDEX `IX_Profiles_Permissions_FK_Permission_Id` ON `profiles_permissions` (`FK_Permission_Id`)$$

CREATE INDEX `IX_Recipient_Type_Texts_FK_Recipient_Type_Id` ON `recipient_type_texts` (`FK_Recipient_Type_Id`)$$

CREATE INDEX `IX_Recipients_FK_Recipient_Type_Id` ON `recipients` (`FK_Recipient_Type_Id`)$$

CREATE INDEX `IX_Recipients_FK_Service_Id_FK_Service_Version` ON `recipients` (`FK_Service_Id`, `FK_Service_Version`)$$

CREATE INDEX `IX_Record_State_Type_Texts_FK_Record_State_Type_Id` ON `record_state_type_texts` (`FK_Record_State_Type_Id`)$$

CREATE INDEX `IX_Refusal_Type_Texts_FK_Refusal_Type_Id` ON `refusal_type_texts` (`FK_Refusal_Type_Id`)$$

CREATE INDEX `IX_Reports_FK_Attachment_Id` ON `reports` (`FK_Attachment_Id`)$$

CREATE INDEX `IX_Requirement_Texts_FK_Requirement_Id` ON `requirement_texts` (`FK_Requirement_Id`)$$

CREATE INDEX `IX_Requirements_FK_Document_Attachment_Id` ON `requirements` (`FK_Document_Attachment_Id`)$$

CREATE INDEX `IX_Requirements_FK_Document_Related_Attachment_Id` ON `requirements` (`FK_Document_Related_Attachment_Id`)$$

CREATE INDEX `IX_Requirements_FK_Point_Of_Care_Id_FK_Point_Of_Care_Version` ON `requirements` (`FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`)$$

CREATE INDEX `IX_Requirements_FK_Recipient_Id` ON `requirements` (`FK_Recipient_Id`)$$

CREATE INDEX `IX_Requirements_FK_Result_Type_Id` ON `requirements` (`FK_Result_Type_Id`)$$

CREATE INDEX `IX_Requirements_FK_Service_Id_FK_Service_Version` ON `requirements` (`FK_Service_Id`, `FK_Service_Version`)$$

CREATE INDEX `IX_Result_Type_Texts_FK_Result_Type_Id` ON `result_type_texts` (`FK_Result_Type_Id`)$$

CREATE INDEX `IX_Service_Categories_FK_Service_Category_Parent_Id` ON `service_categories` (`FK_Service_Category_Parent_Id`)$$

CREATE INDEX `IX_Service_Category_Texts_FK_Service_Category_Id` ON `service_category_texts` (`FK_Service_Category_Id`)$$

CREATE INDEX `IX_Service_External_Requirements_FK_Service_Id_FK_Service_Versi~` ON `service_external_requirements` (`FK_Service_Id`, `FK_Service_Version`)$$

CREATE INDEX `IX_Service_Grouping_Texts_FK_Service_Grouping_Id` ON `service_grouping_texts` (`FK_Service_Grouping_Id`)$$

CREATE INDEX `IX_Service_Refusal_FK_Refusal_By` ON `service_refusal` (`FK_Refusal_By`)$$

CREATE INDEX `IX_Service_Refusal_FK_Refusal_Type_Id` ON `service_refusal` (`FK_Refusal_Type_Id`)$$

CREATE INDEX `IX_Service_Refusal_FK_Service_Id_FK_Service_Version` ON `service_refusal` (`FK_Service_Id`, `FK_Service_Version`)$$

CREATE INDEX `IX_Service_Related_FK_Service_Id_FK_Service_Version` ON `service_related` (`FK_Service_Id`, `FK_Service_Version`)$$

CREATE INDEX `IX_Service_Related_FK_Service_Related_Type_Id` ON `service_related` (`FK_Service_Related_Type_Id`)$$

CREATE INDEX `IX_Service_Related_Type_Texts_FK_Service_Related_Type_Id` ON `service_related_type_texts` (`FK_Service_Related_Type_Id`)$$

CREATE INDEX `IX_Service_Rule_Texts_FK_Service_Rule_Id` ON `service_rule_texts` (`FK_Service_Rule_Id`)$$

CREATE INDEX `IX_Service_Rules_FK_Legislation_Id` ON `service_rules` (`FK_Legislation_Id`)$$

CREATE INDEX `IX_Service_Texts_FK_Service_Id_FK_Service_Version` ON `service_texts` (`FK_Service_Id`, `FK_Service_Version`)$$

CREATE INDEX `IX_Service_Type_Texts_FK_Service_Type_Id` ON `service_type_texts` (`FK_Service_Type_Id`)$$

CREATE INDEX `IX_Services_FK_Approved_By` ON `services` (`FK_Approved_By`)$$

CREATE INDEX `IX_Services_FK_Business_Event_Id` ON `services` (`FK_Business_Event_Id`)$$

CREATE INDEX `IX_Services_FK_Created_By` ON `services` (`FK_Created_By`)$$

CREATE INDEX `IX_Services_FK_Diagram_Attachment_Id` ON `services` (`FK_Diagram_Attachment_Id`)$$

CREATE INDEX `IX_Services_FK_Economic_Activity_Id` ON `services` (`FK_Economic_Activity_Id`)$$

CREATE INDEX `IX_Services_FK_Life_Event_Id` ON `services` (`FK_Life_Event_Id`)$$

CREATE INDEX `IX_Services_Fk_Organization_Parent_Id_Fk_Organization_Parent_Ve~` ON `services` (`Fk_Organization_Parent_Id`, `Fk_Organization_Parent_Version`)$$

CREATE INDEX `IX_Services_FK_Record_State_Type_Id` ON `services` (`FK_Record_State_Type_Id`)$$

CREATE INDEX `IX_Services_FK_Service_Category_Id` ON `services` (`FK_Service_Category_Id`)$$

CREATE INDEX `IX_Services_FK_Service_Grouping_Id` ON `services` (`FK_Service_Grouping_Id`)$$

CREATE INDEX `IX_Services_FK_Service_Type_Id` ON `services` (`FK_Service_Type_Id`)$$

CREATE INDEX `IX_Services_FK_Updated_By` ON `services` (`FK_Updated_By`)$$

CREATE INDEX `IX_Services_Legislations_FK_Legislation_Id` ON `services_legislations` (`FK_Legislation_Id`)$$

CREATE INDEX `IX_Services_Organizations_FK_Organization_Parent_Id_FK_Organiza~` ON `services_organizations` (`FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`)$$

CREATE INDEX `IX_Services_Organizations_FK_Parent_Record_State_Type_Id` ON `services_organizations` (`FK_Parent_Record_State_Type_Id`)$$

CREATE INDEX `IX_Services_Organizations_FK_Record_State_Type_Id` ON `services_organizations` (`FK_Record_State_Type_Id`)$$

CREATE INDEX `IX_Services_Points_Of_Care_FK_Created_By` ON `services_points_of_care` (`FK_Created_By`)$$

CREATE INDEX `IX_Services_Points_Of_Care_FK_External_Record_State_Type_Id` ON `services_points_of_care` (`FK_External_Record_State_Type_Id`)$$

CREATE INDEX `IX_Services_Points_Of_Care_FK_Point_Of_Care_Id_FK_Point_Of_Care~` ON `services_points_of_care` (`FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`)$$

CREATE INDEX `IX_Services_Points_Of_Care_FK_Record_State_Type_Id` ON `services_points_of_care` (`FK_Record_State_Type_Id`)$$

CREATE INDEX `IX_Services_Points_Of_Care_FK_Updated_By` ON `services_points_of_care` (`FK_Updated_By`)$$

CREATE INDEX `IX_Services_Service_Rules_FK_Service_Rule_Id` ON `services_service_rules` (`FK_Service_Rule_Id`)$$

CREATE INDEX `IX_Users_Profiles_FK_Profile_Id` ON `users_profiles` (`FK_Profile_Id`)$$

ALTER TABLE `organization_types`
    ADD CONSTRAINT `FK_Organization_Types_Organization_Types_FK_Organization_Type_Id` FOREIGN KEY (`FK_Organization_Type_Id`) REFERENCES `organization_types` (`PK_Organization_Type_Id`)$$

ALTER TABLE `service_categories`
    ADD CONSTRAINT `FK_Service_Categories_Service_Categories_FK_Service_Category_Pa~` FOREIGN KEY (`FK_Service_Category_Parent_Id`) REFERENCES `service_categories` (`PK_Service_Category_Id`)$$

ALTER TABLE `legislations`
    ADD CONSTRAINT `FK_Legislations_Attachments_FK_Document_Attachment_Id` FOREIGN KEY (`FK_Document_Attachment_Id`) REFERENCES `attachments` (`PK_Attachment_Id`)$$

ALTER TABLE `object_types`
    ADD CONSTRAINT `FK_Object_Types_Attachments_FK_Icon_Attachment_Id` FOREIGN KEY (`FK_Icon_Attachment_Id`) REFERENCES `attachments` (`PK_Attachment_Id`)$$

ALTER TABLE `reports`
    ADD CONSTRAINT `FK_Reports_Attachments_FK_Attachment_Id` FOREIGN KEY (`FK_Attachment_Id`) REFERENCES `attachments` (`PK_Attachment_Id`) ON DELETE CASCADE$$

ALTER TABLE `business_event_texts`
    ADD CONSTRAINT `FK_Business_Event_Texts_Business_Events_FK_Business_Event_Id` FOREIGN KEY (`FK_Business_Event_Id`) REFERENCES `business_events` (`PK_Business_Event_Id`) ON DELETE CASCADE$$

ALTER TABLE `channel_type_texts`
    ADD CONSTRAINT `FK_Channel_Type_Texts_Channel_Types_FK_Channel_Type_Id` FOREIGN KEY (`FK_Channel_Type_Id`) REFERENCES `channel_types` (`PK_Channel_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `contact_scope_texts`
    ADD CONSTRAINT `FK_Contact_Scope_Texts_Contact_Scopes_FK_Contact_Scope_Id` FOREIGN KEY (`FK_Contact_Scope_Id`) REFERENCES `contact_scopes` (`PK_Contact_Scope_Id`) ON DELETE CASCADE$$

ALTER TABLE `contact_type_texts`
    ADD CONSTRAINT `FK_Contact_Type_Texts_Contact_Types_FK_Contact_Type_Id` FOREIGN KEY (`FK_Contact_Type_Id`) REFERENCES `contact_types` (`PK_Contact_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `division_type_texts`
    ADD CONSTRAINT `FK_Division_Type_Texts_Division_Types_FK_Division_Type_Id` FOREIGN KEY (`FK_Division_Type_Id`) REFERENCES `division_types` (`PK_Division_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `divisions`
    ADD CONSTRAINT `FK_Divisions_Division_Types_FK_Division_Type_Id` FOREIGN KEY (`FK_Division_Type_Id`) REFERENCES `division_types` (`PK_Division_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Divisions_Divisions_FK_Division_Id` FOREIGN KEY (`FK_Division_Id`) REFERENCES `divisions` (`PK_Division_Id`)$$

ALTER TABLE `document_type_texts`
    ADD CONSTRAINT `FK_Document_Type_Texts_Document_Types_FK_Document_Type_Id` FOREIGN KEY (`FK_Document_Type_Id`) REFERENCES `document_types` (`PK_Document_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `economic_activity_texts`
    ADD CONSTRAINT `FK_Economic_Activity_Texts_Economic_Activities_FK_Economic_Acti~` FOREIGN KEY (`FK_Economic_Activities_Id`) REFERENCES `economic_activities` (`PK_Economic_Activity_Id`) ON DELETE CASCADE$$

ALTER TABLE `holiday_texts`
    ADD CONSTRAINT `FK_Holiday_Texts_Holidays_FK_Holiday_Id` FOREIGN KEY (`FK_Holiday_Id`) REFERENCES `holidays` (`PK_Holiday_Id`) ON DELETE CASCADE$$

ALTER TABLE `life_event_texts`
    ADD CONSTRAINT `FK_Life_Event_Texts_Life_Events_FK_Life_Event_Id` FOREIGN KEY (`FK_Life_Event_Id`) REFERENCES `life_events` (`PK_Life_Event_Id`) ON DELETE CASCADE$$

ALTER TABLE `location_type_texts`
    ADD CONSTRAINT `FK_Location_Type_Texts_Location_Types_FK_Location_Type_Id` FOREIGN KEY (`FK_Location_Type_Id`) REFERENCES `location_types` (`PK_Location_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `organization_related_type_texts`
    ADD CONSTRAINT `FK_Organization_Related_Type_Texts_Organization_Related_Types_F~` FOREIGN KEY (`FK_Organization_Related_Type_Id`) REFERENCES `organization_related_types` (`PK_Organization_Related_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `organization_type_texts`
    ADD CONSTRAINT `FK_Organization_Type_Texts_Organization_Types_FK_Organization_T~` FOREIGN KEY (`FK_Organization_Type_Id`) REFERENCES `organization_types` (`PK_Organization_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `organization_types_children`
    ADD CONSTRAINT `FK_Organization_Types_Children_Organization_Types_FK_Organizati~` FOREIGN KEY (`FK_Organization_Children_Type_Id`) REFERENCES `organization_types` (`PK_Organization_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Organization_Types_Children_Organization_Types_FK_Organizat~1` FOREIGN KEY (`FK_Organization_Type_Id`) REFERENCES `organization_types` (`PK_Organization_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `parameters_texts`
    ADD CONSTRAINT `FK_Parameters_Texts_Parameters_FK_Parameter_Id` FOREIGN KEY (`FK_Parameter_Id`) REFERENCES `parameters` (`PK_Parameter_Id`) ON DELETE CASCADE$$

ALTER TABLE `permissions_texts`
    ADD CONSTRAINT `FK_Permissions_Texts_Permissions_FK_Permission_Id` FOREIGN KEY (`FK_Permission_Id`) REFERENCES `permissions` (`PK_Permission_Id`) ON DELETE CASCADE$$

ALTER TABLE `profiles_permissions`
    ADD CONSTRAINT `FK_Profiles_Permissions_Permissions_FK_Permission_Id` FOREIGN KEY (`FK_Permission_Id`) REFERENCES `permissions` (`PK_Permission_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Profiles_Permissions_Profiles_FK_Profile_Id` FOREIGN KEY (`FK_Profile_Id`) REFERENCES `profiles` (`PK_Profile_Id`) ON DELETE CASCADE$$

ALTER TABLE `recipient_type_texts`
    ADD CONSTRAINT `FK_Recipient_Type_Texts_Recipient_Types_FK_Recipient_Type_Id` FOREIGN KEY (`FK_Recipient_Type_Id`) REFERENCES `recipient_types` (`PK_Recipient_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `record_state_type_texts`
    ADD CONSTRAINT `FK_Record_State_Type_Texts_Record_State_Types_FK_Record_State_T~` FOREIGN KEY (`FK_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `refusal_type_texts`
    ADD CONSTRAINT `FK_Refusal_Type_Texts_Refusal_Types_FK_Refusal_Type_Id` FOREIGN KEY (`FK_Refusal_Type_Id`) REFERENCES `refusal_types` (`PK_Refusal_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `result_type_texts`
    ADD CONSTRAINT `FK_Result_Type_Texts_Result_Types_FK_Result_Type_Id` FOREIGN KEY (`FK_Result_Type_Id`) REFERENCES `result_types` (`PK_Result_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `costs`
    ADD CONSTRAINT `FK_Costs_Round_Types_FK_Round_Type_Id` FOREIGN KEY (`FK_Round_Type_Id`) REFERENCES `round_types` (`PK_Round_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `service_category_texts`
    ADD CONSTRAINT `FK_Service_Category_Texts_Service_Categories_FK_Service_Categor~` FOREIGN KEY (`FK_Service_Category_Id`) REFERENCES `service_categories` (`PK_Service_Category_Id`) ON DELETE CASCADE$$

ALTER TABLE `service_grouping_texts`
    ADD CONSTRAINT `FK_Service_Grouping_Texts_Service_Groupings_FK_Service_Grouping~` FOREIGN KEY (`FK_Service_Grouping_Id`) REFERENCES `service_groupings` (`PK_Service_Grouping_Id`) ON DELETE CASCADE$$

ALTER TABLE `service_related_type_texts`
    ADD CONSTRAINT `FK_Service_Related_Type_Texts_Service_Related_Types_FK_Service_~` FOREIGN KEY (`FK_Service_Related_Type_Id`) REFERENCES `service_related_types` (`PK_Service_Related_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `service_type_texts`
    ADD CONSTRAINT `FK_Service_Type_Texts_Service_Types_FK_Service_Type_Id` FOREIGN KEY (`FK_Service_Type_Id`) REFERENCES `service_types` (`PK_Service_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `notification_users`
    ADD CONSTRAINT `FK_Notification_Users_Notifications_FK_Notification_Id` FOREIGN KEY (`FK_Notification_Id`) REFERENCES `notifications` (`PK_Notification_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Notification_Users_Users_FK_Source_User_Id` FOREIGN KEY (`FK_Source_User_Id`) REFERENCES `users` (`PK_User_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Notification_Users_Users_FK_Target_User_Id` FOREIGN KEY (`FK_Target_User_Id`) REFERENCES `users` (`PK_User_Id`) ON DELETE CASCADE$$

ALTER TABLE `users_profiles`
    ADD CONSTRAINT `FK_Users_Profiles_Profiles_FK_Profile_Id` FOREIGN KEY (`FK_Profile_Id`) REFERENCES `profiles` (`PK_Profile_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Users_Profiles_Users_FK_User_Id` FOREIGN KEY (`FK_User_Id`) REFERENCES `users` (`PK_User_Id`) ON DELETE CASCADE$$

ALTER TABLE `legislation_texts`
    ADD CONSTRAINT `FK_Legislation_Texts_Legislations_FK_Legislation_Id` FOREIGN KEY (`FK_Legislation_Id`) REFERENCES `legislations` (`PK_Legislation_Id`) ON DELETE CASCADE$$

ALTER TABLE `service_rules`
    ADD CONSTRAINT `FK_Service_Rules_Legislations_FK_Legislation_Id` FOREIGN KEY (`FK_Legislation_Id`) REFERENCES `legislations` (`PK_Legislation_Id`)$$

ALTER TABLE `check_lists`
    ADD CONSTRAINT `FK_Check_Lists_Object_Types_FK_Object_Type_Id` FOREIGN KEY (`FK_Object_Type_Id`) REFERENCES `object_types` (`PK_Object_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `object_type_texts`
    ADD CONSTRAINT `FK_Object_Type_Texts_Object_Types_FK_Object_Type_Id` FOREIGN KEY (`FK_Object_Type_Id`) REFERENCES `object_types` (`PK_Object_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `service_rule_texts`
    ADD CONSTRAINT `FK_Service_Rule_Texts_Service_Rules_FK_Service_Rule_Id` FOREIGN KEY (`FK_Service_Rule_Id`) REFERENCES `service_rules` (`PK_Service_Rule_Id`) ON DELETE CASCADE$$

ALTER TABLE `check_list_texts`
    ADD CONSTRAINT `FK_Check_List_Texts_Check_Lists_FK_Check_List_Id` FOREIGN KEY (`FK_Check_List_Id`) REFERENCES `check_lists` (`PK_Check_List_Id`) ON DELETE CASCADE$$

ALTER TABLE `addresses`
    ADD CONSTRAINT `FK_Addresses_Divisions_FK_County_Id` FOREIGN KEY (`FK_County_Id`) REFERENCES `divisions` (`PK_Division_Id`),
    ADD CONSTRAINT `FK_Addresses_Divisions_FK_Division_Id` FOREIGN KEY (`FK_Division_Id`) REFERENCES `divisions` (`PK_Division_Id`),
    ADD CONSTRAINT `FK_Addresses_Divisions_FK_Island_Id` FOREIGN KEY (`FK_Island_Id`) REFERENCES `divisions` (`PK_Division_Id`),
    ADD CONSTRAINT `FK_Addresses_Divisions_FK_Parish_Id` FOREIGN KEY (`FK_Parish_Id`) REFERENCES `divisions` (`PK_Division_Id`)$$

ALTER TABLE `channels`
    ADD CONSTRAINT `FK_Channels_Addresses_FK_Address_Id` FOREIGN KEY (`FK_Address_Id`) REFERENCES `addresses` (`PK_Address_Id`),
    ADD CONSTRAINT `FK_Channels_Channel_Types_FK_Channel_Type_Id` FOREIGN KEY (`FK_Channel_Type_Id`) REFERENCES `channel_types` (`PK_Channel_Type_Id`)$$

ALTER TABLE `organizations`
    ADD CONSTRAINT `FK_Organizations_Addresses_FK_Address_Id` FOREIGN KEY (`FK_Address_Id`) REFERENCES `addresses` (`PK_Address_Id`),
    ADD CONSTRAINT `FK_Organizations_Attachments_FK_Icon_Attachment_Id` FOREIGN KEY (`FK_Icon_Attachment_Id`) REFERENCES `attachments` (`PK_Attachment_Id`),
    ADD CONSTRAINT `FK_Organizations_Division_Types_FK_Division_Type_Id` FOREIGN KEY (`FK_Division_Type_Id`) REFERENCES `division_types` (`PK_Division_Type_Id`),
    ADD CONSTRAINT `FK_Organizations_Divisions_FK_Division_Id` FOREIGN KEY (`FK_Division_Id`) REFERENCES `divisions` (`PK_Division_Id`),
    ADD CONSTRAINT `FK_Organizations_Economic_Activities_FK_Economic_Activity_Id` FOREIGN KEY (`FK_Economic_Activity_Id`) REFERENCES `economic_activities` (`PK_Economic_Activity_Id`),
    ADD CONSTRAINT `FK_Organizations_Organization_Types_FK_Organization_Type_Id` FOREIGN KEY (`FK_Organization_Type_Id`) REFERENCES `organization_types` (`PK_Organization_Type_Id`),
    ADD CONSTRAINT `FK_Organizations_Organizations_Fk_Organization_Parent_Id_Fk_Org~` FOREIGN KEY (`Fk_Organization_Parent_Id`, `Fk_Organization_Parent_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`),
    ADD CONSTRAINT `FK_Organizations_Record_State_Types_FK_Record_State_Type_Id` FOREIGN KEY (`FK_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Organizations_Users_FK_Approved_By` FOREIGN KEY (`FK_Approved_By`) REFERENCES `users` (`PK_User_Id`),
    ADD CONSTRAINT `FK_Organizations_Users_FK_Created_By` FOREIGN KEY (`FK_Created_By`) REFERENCES `users` (`PK_User_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Organizations_Users_FK_Updated_By` FOREIGN KEY (`FK_Updated_By`) REFERENCES `users` (`PK_User_Id`)$$

ALTER TABLE `channels_schedules_days`
    ADD CONSTRAINT `FK_Channels_Schedules_Days_Channels_FK_Channel_Id` FOREIGN KEY (`FK_Channel_Id`) REFERENCES `channels` (`PK_Channel_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Channels_Schedules_Days_Days_FK_Day_Id` FOREIGN KEY (`FK_Day_Id`) REFERENCES `days` (`PK_Day_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Channels_Schedules_Days_Schedules_FK_Schedule_Id` FOREIGN KEY (`FK_Schedule_Id`) REFERENCES `schedules` (`PK_Schedule_Id`) ON DELETE CASCADE$$

ALTER TABLE `locations`
    ADD CONSTRAINT `FK_Locations_Divisions_FK_County_Id` FOREIGN KEY (`FK_County_Id`) REFERENCES `divisions` (`PK_Division_Id`),
    ADD CONSTRAINT `FK_Locations_Divisions_FK_Division_Id` FOREIGN KEY (`FK_Division_Id`) REFERENCES `divisions` (`PK_Division_Id`),
    ADD CONSTRAINT `FK_Locations_Divisions_FK_Island_Id` FOREIGN KEY (`FK_Island_Id`) REFERENCES `divisions` (`PK_Division_Id`),
    ADD CONSTRAINT `FK_Locations_Divisions_FK_Parish_Id` FOREIGN KEY (`FK_Parish_Id`) REFERENCES `divisions` (`PK_Division_Id`),
    ADD CONSTRAINT `FK_Locations_Location_Types_FK_Location_Type_Id` FOREIGN KEY (`FK_Location_Type_Id`) REFERENCES `location_types` (`PK_Location_Type_Id`),
    ADD CONSTRAINT `FK_Locations_Organizations_Fk_Organization_Parent_Id_Fk_Organiz~` FOREIGN KEY (`Fk_Organization_Parent_Id`, `Fk_Organization_Parent_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`),
    ADD CONSTRAINT `FK_Locations_Record_State_Types_FK_Record_State_Type_Id` FOREIGN KEY (`FK_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Locations_Users_FK_Approved_By` FOREIGN KEY (`FK_Approved_By`) REFERENCES `users` (`PK_User_Id`),
    ADD CONSTRAINT `FK_Locations_Users_FK_Created_By` FOREIGN KEY (`FK_Created_By`) REFERENCES `users` (`PK_User_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Locations_Users_FK_Updated_By` FOREIGN KEY (`FK_Updated_By`) REFERENCES `users` (`PK_User_Id`)$$

ALTER TABLE `organization_external_system`
    ADD CONSTRAINT `FK_Organization_External_System_Organizations_FK_Organization_I~` FOREIGN KEY (`FK_Organization_Id`, `FK_Organization_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`) ON DELETE CASCADE$$

ALTER TABLE `organization_refusal`
    ADD CONSTRAINT `FK_Organization_Refusal_Organizations_FK_Organization_Id_FK_Org~` FOREIGN KEY (`FK_Organization_Id`, `FK_Organization_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Organization_Refusal_Refusal_Types_FK_Refusal_Type_Id` FOREIGN KEY (`FK_Refusal_Type_Id`) REFERENCES `refusal_types` (`PK_Refusal_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Organization_Refusal_Users_FK_Refusal_By` FOREIGN KEY (`FK_Refusal_By`) REFERENCES `users` (`PK_User_Id`) ON DELETE CASCADE$$

ALTER TABLE `organization_related`
    ADD CONSTRAINT `FK_Organization_Related_Organization_Related_Types_FK_Organizat~` FOREIGN KEY (`FK_Organization_Related_Type_Id`) REFERENCES `organization_related_types` (`PK_Organization_Related_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Organization_Related_Organizations_FK_Organization_Id_FK_Org~` FOREIGN KEY (`FK_Organization_Id`, `FK_Organization_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Organization_Related_Organizations_FK_Organization_Related_I~` FOREIGN KEY (`FK_Organization_Related_Id`, `FK_Organization_Related_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`) ON DELETE CASCADE$$

ALTER TABLE `organization_texts`
    ADD CONSTRAINT `FK_Organization_Texts_Organizations_FK_Organization_Id_FK_Organ~` FOREIGN KEY (`FK_Organization_Id`, `FK_Organization_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`) ON DELETE CASCADE$$

ALTER TABLE `organizations_organizations`
    ADD CONSTRAINT `FK_Organizations_Organizations_Organizations_FK_Organization_Id~` FOREIGN KEY (`FK_Organization_Id`, `FK_Organization_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Organizations_Organizations_Organizations_FK_Organization_Pa~` FOREIGN KEY (`FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Organizations_Organizations_Record_State_Types_FK_Parent_Rec~` FOREIGN KEY (`FK_Parent_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Organizations_Organizations_Record_State_Types_FK_Record_Sta~` FOREIGN KEY (`FK_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `points_of_care`
    ADD CONSTRAINT `FK_Points_Of_Care_Addresses_FK_Address_Id` FOREIGN KEY (`FK_Address_Id`) REFERENCES `addresses` (`PK_Address_Id`),
    ADD CONSTRAINT `FK_Points_Of_Care_Channels_FK_Channel_Id` FOREIGN KEY (`FK_Channel_Id`) REFERENCES `channels` (`PK_Channel_Id`),
    ADD CONSTRAINT `FK_Points_Of_Care_Organizations_Fk_Organization_Parent_Id_Fk_Or~` FOREIGN KEY (`Fk_Organization_Parent_Id`, `Fk_Organization_Parent_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`),
    ADD CONSTRAINT `FK_Points_Of_Care_Record_State_Types_FK_Record_State_Type_Id` FOREIGN KEY (`FK_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Points_Of_Care_Users_FK_Approved_By` FOREIGN KEY (`FK_Approved_By`) REFERENCES `users` (`PK_User_Id`),
    ADD CONSTRAINT `FK_Points_Of_Care_Users_FK_Created_By` FOREIGN KEY (`FK_Created_By`) REFERENCES `users` (`PK_User_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Points_Of_Care_Users_FK_Updated_By` FOREIGN KEY (`FK_Updated_By`) REFERENCES `users` (`PK_User_Id`)$$

ALTER TABLE `services`
    ADD CONSTRAINT `FK_Services_Attachments_FK_Diagram_Attachment_Id` FOREIGN KEY (`FK_Diagram_Attachment_Id`) REFERENCES `attachments` (`PK_Attachment_Id`),
    ADD CONSTRAINT `FK_Services_Business_Events_FK_Business_Event_Id` FOREIGN KEY (`FK_Business_Event_Id`) REFERENCES `business_events` (`PK_Business_Event_Id`),
    ADD CONSTRAINT `FK_Services_Economic_Activities_FK_Economic_Activity_Id` FOREIGN KEY (`FK_Economic_Activity_Id`) REFERENCES `economic_activities` (`PK_Economic_Activity_Id`),
    ADD CONSTRAINT `FK_Services_Life_Events_FK_Life_Event_Id` FOREIGN KEY (`FK_Life_Event_Id`) REFERENCES `life_events` (`PK_Life_Event_Id`),
    ADD CONSTRAINT `FK_Services_Organizations_Fk_Organization_Parent_Id_Fk_Organiza~` FOREIGN KEY (`Fk_Organization_Parent_Id`, `Fk_Organization_Parent_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`),
    ADD CONSTRAINT `FK_Services_Record_State_Types_FK_Record_State_Type_Id` FOREIGN KEY (`FK_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Services_Service_Categories_FK_Service_Category_Id` FOREIGN KEY (`FK_Service_Category_Id`) REFERENCES `service_categories` (`PK_Service_Category_Id`),
    ADD CONSTRAINT `FK_Services_Service_Groupings_FK_Service_Grouping_Id` FOREIGN KEY (`FK_Service_Grouping_Id`) REFERENCES `service_groupings` (`PK_Service_Grouping_Id`),
    ADD CONSTRAINT `FK_Services_Service_Types_FK_Service_Type_Id` FOREIGN KEY (`FK_Service_Type_Id`) REFERENCES `service_types` (`PK_Service_Type_Id`),
    ADD CONSTRAINT `FK_Services_Users_FK_Approved_By` FOREIGN KEY (`FK_Approved_By`) REFERENCES `users` (`PK_User_Id`),
    ADD CONSTRAINT `FK_Services_Users_FK_Created_By` FOREIGN KEY (`FK_Created_By`) REFERENCES `users` (`PK_User_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Services_Users_FK_Updated_By` FOREIGN KEY (`FK_Updated_By`) REFERENCES `users` (`PK_User_Id`)$$

ALTER TABLE `location_external_systems`
    ADD CONSTRAINT `FK_Location_External_Systems_Locations_FK_Location_Id_FK_Locati~` FOREIGN KEY (`FK_Location_Id`, `FK_Location_Version`) REFERENCES `locations` (`PK_Location_Id`, `PK_Location_Version`) ON DELETE CASCADE$$

ALTER TABLE `location_refusal`
    ADD CONSTRAINT `FK_Location_Refusal_Locations_FK_Location_Id_FK_Location_Version` FOREIGN KEY (`FK_Location_Id`, `FK_Location_Version`) REFERENCES `locations` (`PK_Location_Id`, `PK_Location_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Location_Refusal_Refusal_Types_FK_Refusal_Type_Id` FOREIGN KEY (`FK_Refusal_Type_Id`) REFERENCES `refusal_types` (`PK_Refusal_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Location_Refusal_Users_FK_Refusal_By` FOREIGN KEY (`FK_Refusal_By`) REFERENCES `users` (`PK_User_Id`) ON DELETE CASCADE$$

ALTER TABLE `location_texts`
    ADD CONSTRAINT `FK_Location_Texts_Locations_FK_Location_Id_FK_Location_Version` FOREIGN KEY (`FK_Location_Id`, `FK_Location_Version`) REFERENCES `locations` (`PK_Location_Id`, `PK_Location_Version`) ON DELETE CASCADE$$

ALTER TABLE `locations_organizations`
    ADD CONSTRAINT `FK_Locations_Organizations_Locations_FK_Location_Id_FK_Location~` FOREIGN KEY (`FK_Location_Id`, `FK_Location_Version`) REFERENCES `locations` (`PK_Location_Id`, `PK_Location_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Locations_Organizations_Organizations_FK_Organization_Parent~` FOREIGN KEY (`FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Locations_Organizations_Record_State_Types_FK_Parent_Record_~` FOREIGN KEY (`FK_Parent_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Locations_Organizations_Record_State_Types_FK_Record_State_T~` FOREIGN KEY (`FK_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `contacts`
    ADD CONSTRAINT `FK_Contacts_Contact_Scopes_FK_Contact_Scope_Id` FOREIGN KEY (`FK_Contact_Scope_Id`) REFERENCES `contact_scopes` (`PK_Contact_Scope_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Contacts_Contact_Types_FK_Contact_Type_Id` FOREIGN KEY (`FK_Contact_Type_Id`) REFERENCES `contact_types` (`PK_Contact_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Contacts_Organizations_FK_Organization_Id_FK_Organization_Ve~` FOREIGN KEY (`FK_Organization_Id`, `FK_Organization_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`),
    ADD CONSTRAINT `FK_Contacts_Points_Of_Care_FK_Point_Of_Care_Id_FK_Point_Of_Care~` FOREIGN KEY (`FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`) REFERENCES `points_of_care` (`PK_Point_Of_Care_Id`, `PK_Point_Of_Care_Version`)$$

ALTER TABLE `point_of_care_external_systems`
    ADD CONSTRAINT `FK_Point_Of_Care_External_Systems_Points_Of_Care_FK_Point_Of_Ca~` FOREIGN KEY (`FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`) REFERENCES `points_of_care` (`PK_Point_Of_Care_Id`, `PK_Point_Of_Care_Version`) ON DELETE CASCADE$$

ALTER TABLE `point_of_care_refusal`
    ADD CONSTRAINT `FK_Point_Of_Care_Refusal_Points_Of_Care_FK_Point_Of_Care_Id_FK_~` FOREIGN KEY (`FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`) REFERENCES `points_of_care` (`PK_Point_Of_Care_Id`, `PK_Point_Of_Care_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Point_Of_Care_Refusal_Refusal_Types_FK_Refusal_Type_Id` FOREIGN KEY (`FK_Refusal_Type_Id`) REFERENCES `refusal_types` (`PK_Refusal_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Point_Of_Care_Refusal_Users_FK_Refusal_By` FOREIGN KEY (`FK_Refusal_By`) REFERENCES `users` (`PK_User_Id`) ON DELETE CASCADE$$

ALTER TABLE `point_of_care_texts`
    ADD CONSTRAINT `FK_Point_Of_Care_Texts_Points_Of_Care_FK_Point_Of_Care_Id_FK_Po~` FOREIGN KEY (`FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`) REFERENCES `points_of_care` (`PK_Point_Of_Care_Id`, `PK_Point_Of_Care_Version`) ON DELETE CASCADE$$

ALTER TABLE `points_of_care_organizations`
    ADD CONSTRAINT `FK_Points_Of_Care_Organizations_Organizations_FK_Organization_P~` FOREIGN KEY (`FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Points_Of_Care_Organizations_Points_Of_Care_FK_Point_Of_Care~` FOREIGN KEY (`FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`) REFERENCES `points_of_care` (`PK_Point_Of_Care_Id`, `PK_Point_Of_Care_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Points_Of_Care_Organizations_Record_State_Types_FK_Parent_Re~` FOREIGN KEY (`FK_Parent_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Points_Of_Care_Organizations_Record_State_Types_FK_Record_St~` FOREIGN KEY (`FK_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE$$

ALTER TABLE `documents`
    ADD CONSTRAINT `FK_Documents_Attachments_FK_Attachment_Id` FOREIGN KEY (`FK_Attachment_Id`) REFERENCES `attachments` (`PK_Attachment_Id`),
    ADD CONSTRAINT `FK_Documents_Document_Types_FK_Document_Type_Id` FOREIGN KEY (`FK_Document_Type_Id`) REFERENCES `document_types` (`PK_Document_Type_Id`),
    ADD CONSTRAINT `FK_Documents_Documents_Fk_Document_Parent_Id_Fk_Document_Parent~` FOREIGN KEY (`Fk_Document_Parent_Id`, `Fk_Document_Parent_Version`) REFERENCES `documents` (`PK_Document_Id`, `PK_Document_Version`),
    ADD CONSTRAINT `FK_Documents_Legislations_FK_Legislation_Id` FOREIGN KEY (`FK_Legislation_Id`) REFERENCES `legislations` (`PK_Legislation_Id`),
    ADD CONSTRAINT `FK_Documents_Organizations_Fk_Organization_Parent_Id_Fk_Organiz~` FOREIGN KEY (`Fk_Organization_Parent_Id`, `Fk_Organization_Parent_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`),
    ADD CONSTRAINT `FK_Documents_Record_State_Types_FK_Record_State_Type_Id` FOREIGN KEY (`FK_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Documents_Services_Fk_Service_Parent_Id_Fk_Service_Parent_Ve~` FOREIGN KEY (`Fk_Service_Parent_Id`, `Fk_Service_Parent_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`),
    ADD CONSTRAINT `FK_Documents_Users_FK_Approved_By` FOREIGN KEY (`FK_Approved_By`) REFERENCES `users` (`PK_User_Id`),
    ADD CONSTRAINT `FK_Documents_Users_FK_Created_By` FOREIGN KEY (`FK_Created_By`) REFERENCES `users` (`PK_User_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Documents_Users_FK_Updated_By` FOREIGN KEY (`FK_Updated_By`) REFERENCES `users` (`PK_User_Id`)$$

ALTER TABLE `recipients`
    ADD CONSTRAINT `FK_Recipients_Recipient_Types_FK_Recipient_Type_Id` FOREIGN KEY (`FK_Recipient_Type_Id`) REFERENCES `recipient_types` (`PK_Recipient_Type_Id`),
    ADD CONSTRAINT `FK_Recipients_Services_FK_Service_Id_FK_Service_Version` FOREIGN KEY (`FK_Service_Id`, `FK_Service_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`)$$

ALTER TABLE `service_external_requirements`
    ADD CONSTRAINT `FK_Service_External_Requirements_Services_FK_Service_Id_FK_Serv~` FOREIGN KEY (`FK_Service_Id`, `FK_Service_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`) ON DELETE CASCADE$$

ALTER TABLE `service_external_systems`
    ADD CONSTRAINT `FK_Service_External_Systems_Services_FK_Service_Id_FK_Service_V~` FOREIGN KEY (`FK_Service_Id`, `FK_Service_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`) ON DELETE CASCADE$$

ALTER TABLE `service_refusal`
    ADD CONSTRAINT `FK_Service_Refusal_Refusal_Types_FK_Refusal_Type_Id` FOREIGN KEY (`FK_Refusal_Type_Id`) REFERENCES `refusal_types` (`PK_Refusal_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Service_Refusal_Services_FK_Service_Id_FK_Service_Version` FOREIGN KEY (`FK_Service_Id`, `FK_Service_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Service_Refusal_Users_FK_Refusal_By` FOREIGN KEY (`FK_Refusal_By`) REFERENCES `users` (`PK_User_Id`) ON DELETE CASCADE$$

ALTER TABLE `service_related`
    ADD CONSTRAINT `FK_Service_Related_Service_Related_Types_FK_Service_Related_Typ~` FOREIGN KEY (`FK_Service_Related_Type_Id`) REFERENCES `service_related_types` (`PK_Service_Related_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Service_Related_Services_FK_Service_Id_FK_Service_Version` FOREIGN KEY (`FK_Service_Id`, `FK_Service_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`) ON DELETE CASCADE$$

ALTER TABLE `service_support`
    ADD CONSTRAINT `FK_Service_Support_Services_PK_Service_Id_PK_Service_Version` FOREIGN KEY (`PK_Service_Id`, `PK_Service_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`) ON DELETE CASCADE$$

ALTER TABLE `service_texts`
    ADD CONSTRAINT `FK_Service_Texts_Services_FK_Service_Id_FK_Service_Version` FOREIGN KEY (`FK_Service_Id`, `FK_Service_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`) ON DELETE CASCADE$$

ALTER TABLE `service_virtual`
    ADD CONSTRAINT `FK_Service_Virtual_Services_PK_Service_Id_PK_Service_Version` FOREIGN KEY (`PK_Service_Id`, `PK_Service_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`) ON DELETE CASCADE$$

ALTER TABLE `services_legislations`
    ADD CONSTRAINT `FK_Services_Legislations_Legislations_FK_Legislation_Id` FOREIGN KEY (`FK_Legislation_Id`) REFERENCES `legislations` (`PK_Legislation_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Services_Legislations_Services_FK_Service_Id_FK_Service_Vers~` FOREIGN KEY (`FK_Service_Id`, `FK_Service_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`) ON DELETE CASCADE$$

ALTER TABLE `services_organizations`
    ADD CONSTRAINT `FK_Services_Organizations_Organizations_FK_Organization_Parent_~` FOREIGN KEY (`FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Services_Organizations_Record_State_Types_FK_Parent_Record_S~` FOREIGN KEY (`FK_Parent_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Services_Organizations_Record_State_Types_FK_Record_State_Ty~` FOREIGN KEY (`FK_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Services_Organizations_Services_FK_Service_Id_FK_Service_Ver~` FOREIGN KEY (`FK_Service_Id`, `FK_Service_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`) ON DELETE CASCADE$$

ALTER TABLE `services_points_of_care`
    ADD CONSTRAINT `FK_Services_Points_Of_Care_Points_Of_Care_FK_Point_Of_Care_Id_F~` FOREIGN KEY (`FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`) REFERENCES `points_of_care` (`PK_Point_Of_Care_Id`, `PK_Point_Of_Care_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Services_Points_Of_Care_Record_State_Types_FK_External_Recor~` FOREIGN KEY (`FK_External_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`),
    ADD CONSTRAINT `FK_Services_Points_Of_Care_Record_State_Types_FK_Record_State_T~` FOREIGN KEY (`FK_Record_State_Type_Id`) REFERENCES `record_state_types` (`PK_Record_State_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Services_Points_Of_Care_Services_FK_Service_Id_FK_Service_Ve~` FOREIGN KEY (`FK_Service_Id`, `FK_Service_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Services_Points_Of_Care_Users_FK_Created_By` FOREIGN KEY (`FK_Created_By`) REFERENCES `users` (`PK_User_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Services_Points_Of_Care_Users_FK_Updated_By` FOREIGN KEY (`FK_Updated_By`) REFERENCES `users` (`PK_User_Id`)$$

ALTER TABLE `services_service_rules`
    ADD CONSTRAINT `FK_Services_Service_Rules_Service_Rules_FK_Service_Rule_Id` FOREIGN KEY (`FK_Service_Rule_Id`) REFERENCES `service_rules` (`PK_Service_Rule_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Services_Service_Rules_Services_FK_Service_Id_FK_Service_Ver~` FOREIGN KEY (`FK_Service_Id`, `FK_Service_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`) ON DELETE CASCADE$$

ALTER TABLE `document_external_systems`
    ADD CONSTRAINT `FK_Document_External_Systems_Documents_FK_Document_Id_FK_Docume~` FOREIGN KEY (`FK_Document_Id`, `FK_Document_Version`) REFERENCES `documents` (`PK_Document_Id`, `PK_Document_Version`) ON DELETE CASCADE$$

ALTER TABLE `document_refusal`
    ADD CONSTRAINT `FK_Document_Refusal_Documents_FK_Document_Id_FK_Document_Version` FOREIGN KEY (`FK_Document_Id`, `FK_Document_Version`) REFERENCES `documents` (`PK_Document_Id`, `PK_Document_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Document_Refusal_Refusal_Types_FK_Refusal_Type_Id` FOREIGN KEY (`FK_Refusal_Type_Id`) REFERENCES `refusal_types` (`PK_Refusal_Type_Id`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Document_Refusal_Users_FK_Refusal_By` FOREIGN KEY (`FK_Refusal_By`) REFERENCES `users` (`PK_User_Id`) ON DELETE CASCADE$$

ALTER TABLE `document_texts`
    ADD CONSTRAINT `FK_Document_Texts_Documents_FK_Document_Id_FK_Document_Version` FOREIGN KEY (`FK_Document_Id`, `FK_Document_Version`) REFERENCES `documents` (`PK_Document_Id`, `PK_Document_Version`) ON DELETE CASCADE$$

ALTER TABLE `documents_documents`
    ADD CONSTRAINT `FK_Documents_Documents_Documents_FK_Document_Id_FK_Document_Ver~` FOREIGN KEY (`FK_Document_Id`, `FK_Document_Version`) REFERENCES `documents` (`PK_Document_Id`, `PK_Document_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Documents_Documents_Documents_FK_Document_Parent_Id_FK_Docum~` FOREIGN KEY (`FK_Document_Parent_Id`, `FK_Document_Parent_Version`) REFERENCES `documents` (`PK_Document_Id`, `PK_Document_Version`) ON DELETE CASCADE$$

ALTER TABLE `documents_organizations`
    ADD CONSTRAINT `FK_Documents_Organizations_Documents_FK_Document_Id_FK_Document~` FOREIGN KEY (`FK_Document_Id`, `FK_Document_Version`) REFERENCES `documents` (`PK_Document_Id`, `PK_Document_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Documents_Organizations_Organizations_FK_Organization_Parent~` FOREIGN KEY (`FK_Organization_Parent_Id`, `FK_Organization_Parent_Version`) REFERENCES `organizations` (`PK_Organization_Id`, `PK_Organization_Version`) ON DELETE CASCADE$$

ALTER TABLE `documents_services`
    ADD CONSTRAINT `FK_Documents_Services_Documents_FK_Document_Id_FK_Document_Vers~` FOREIGN KEY (`FK_Document_Id`, `FK_Document_Version`) REFERENCES `documents` (`PK_Document_Id`, `PK_Document_Version`) ON DELETE CASCADE,
    ADD CONSTRAINT `FK_Documents_Services_Services_FK_Service_Parent_Id_FK_Service_~` FOREIGN KEY (`FK_Service_Parent_Id`, `FK_Service_Parent_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`) ON DELETE CASCADE$$

ALTER TABLE `requirements`
    ADD CONSTRAINT `FK_Requirements_Attachments_FK_Document_Attachment_Id` FOREIGN KEY (`FK_Document_Attachment_Id`) REFERENCES `attachments` (`PK_Attachment_Id`),
    ADD CONSTRAINT `FK_Requirements_Attachments_FK_Document_Related_Attachment_Id` FOREIGN KEY (`FK_Document_Related_Attachment_Id`) REFERENCES `attachments` (`PK_Attachment_Id`),
    ADD CONSTRAINT `FK_Requirements_Points_Of_Care_FK_Point_Of_Care_Id_FK_Point_Of_~` FOREIGN KEY (`FK_Point_Of_Care_Id`, `FK_Point_Of_Care_Version`) REFERENCES `points_of_care` (`PK_Point_Of_Care_Id`, `PK_Point_Of_Care_Version`),
    ADD CONSTRAINT `FK_Requirements_Recipients_FK_Recipient_Id` FOREIGN KEY (`FK_Recipient_Id`) REFERENCES `recipients` (`PK_Recipient_Id`),
    ADD CONSTRAINT `FK_Requirements_Result_Types_FK_Result_Type_Id` FOREIGN KEY (`FK_Result_Type_Id`) REFERENCES `result_types` (`PK_Result_Type_Id`),
    ADD CONSTRAINT `FK_Requirements_Services_FK_Service_Id_FK_Service_Version` FOREIGN KEY (`FK_Service_Id`, `FK_Service_Version`) REFERENCES `services` (`PK_Service_Id`, `PK_Service_Version`)$$

ALTER TABLE `requirement_texts`
    ADD CONSTRAINT `FK_Requirement_Texts_Requirements_FK_Requirement_Id` FOREIGN KEY (`FK_Requirement_Id`) REFERENCES `requirements` (`PK_Requirement_Id`) ON DELETE CASCADE$$

ALTER TABLE `addresses` ADD CONSTRAINT `FK_Addresses_Locations_FK_Location_Id_FK_Location_Version` FOREIGN KEY (`FK_Location_Id`, `FK_Location_Version`) REFERENCES `locations` (`PK_Location_Id`, `PK_Location_Version`)$$