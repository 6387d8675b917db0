-- Service types; type 22 is the one the service import gives a row without a type.
INSERT INTO `service_types` (`PK_Service_Type_Id`, `Name`, `Created`, `FK_Created_By`, `Active`, `Deleted`)
VALUES (1, 'Informative', NOW(), 1, 1, 0),
       (2, 'Transactional', NOW(), 1, 1, 0),
       (22, 'Other', NOW(), 1, 1, 0)$$

INSERT INTO `service_type_texts` (`FK_Service_Type_Id`, `Language`, `Name`, `Description`)
VALUES (1, 'pt', 'Informativo', NULL), (1, 'en', 'Informative', NULL),
       (2, 'pt', 'Transacional', NULL), (2, 'en', 'Transactional', NULL),
       (22, 'pt', 'Outro', NULL), (22, 'en', 'Other', NULL)$$