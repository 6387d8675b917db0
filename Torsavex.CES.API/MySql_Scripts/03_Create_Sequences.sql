-- Counters handed out by GetNextValue (05_Create_Functions.sql): Value is the last number given.
CREATE TABLE `sequences` (
    `Name` varchar(64) CHARACTER SET utf8mb4 NOT NULL,
    `Value` int NOT NULL,
    CONSTRAINT `PK_Sequences` PRIMARY KEY (`Name`)
) CHARACTER SET=utf8mb4$$

INSERT INTO `sequences` (`Name`, `Value`) VALUES
    ('organization_sequence', 0),
    ('service_sequence', 0),
    ('pointofcare_sequence', 0),
    ('location_sequence', 0),
    ('document_sequence', 0)$$