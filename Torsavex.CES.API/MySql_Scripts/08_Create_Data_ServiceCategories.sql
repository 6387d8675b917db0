-- Service categories: three top categories, each with one subcategory, and category 105, which
-- the service import gives a row without a category.
INSERT INTO `service_categories` (`PK_Service_Category_Id`, `Name`, `FK_Service_Category_Parent_Id`, `Created`, `FK_Created_By`, `Active`, `Deleted`)
VALUES (1, 'Citizenship', NULL, NOW(), 1, 1, 0),
       (2, 'Business', NULL, NOW(), 1, 1, 0),
       (3, 'Health', NULL, NOW(), 1, 1, 0),
       (4, 'Documents and records', 1, NOW(), 1, 1, 0),
       (5, 'Licensing', 2, NOW(), 1, 1, 0),
       (6, 'Health care', 3, NOW(), 1, 1, 0),
       (105, 'Other', NULL, NOW(), 1, 1, 0)$$

INSERT INTO `service_category_texts` (`FK_Service_Category_Id`, `Language`, `Name`, `Description`)
VALUES (1, 'pt', 'Cidadania', NULL), (1, 'en', 'Citizenship', NULL),
       (2, 'pt', 'Empresas', NULL), (2, 'en', 'Business', NULL),
       (3, 'pt', 'Saúde', NULL), (3, 'en', 'Health', NULL),
       (4, 'pt', 'Documentos e registos', NULL), (4, 'en', 'Documents and records', NULL),
       (5, 'pt', 'Licenciamento', NULL), (5, 'en', 'Licensing', NULL),
       (6, 'pt', 'Cuidados de saúde', NULL), (6, 'en', 'Health care', NULL),
       (105, 'pt', 'Outros', NULL), (105, 'en', 'Other', NULL)$$