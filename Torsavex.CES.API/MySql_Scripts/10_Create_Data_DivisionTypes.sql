-- Division types, with the ids, names and texts of DivisionTypeEnum (the start-up seeds them the
-- same way when none is found).
INSERT INTO `division_types` (`PK_Division_Type_Id`, `Name`, `Created`, `FK_Created_By`, `Active`, `Deleted`)
VALUES (1, 'Island', NOW(), 1, 1, 0),
       (2, 'County', NOW(), 1, 1, 0),
       (3, 'Parish', NOW(), 1, 1, 0)$$

INSERT INTO `division_type_texts` (`FK_Division_Type_Id`, `Language`, `Name`, `Description`)
VALUES (1, 'pt', 'Ilha', NULL), (1, 'en', 'Island', NULL),
       (2, 'pt', 'Concelho', NULL), (2, 'en', 'County', NULL),
       (3, 'pt', 'Freguesia', NULL), (3, 'en', 'Parish', NULL)$$