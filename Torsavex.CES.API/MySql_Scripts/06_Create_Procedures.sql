-- Procedures called by the Data part (Procedures/*Repository.cs). Each statement ends with $$.

-- Register_Timer_Job: adds a timer job, unlocked, unless it is already registered.
CREATE PROCEDURE `Register_Timer_Job`(IN p_Timer_Job_Id varchar(128))
BEGIN
    INSERT INTO `timer_jobs` (`PK_Timer_Job_Id`, `Locked`) VALUES (p_Timer_Job_Id, 0)
        ON DUPLICATE KEY UPDATE `Locked` = `Locked`;

    SELECT `Locked` FROM `timer_jobs` WHERE `PK_Timer_Job_Id` = p_Timer_Job_Id;
END$$

-- Lock_Timer_Job: the machine takes the job when no machine holds it; Locked tells whether it did.
CREATE PROCEDURE `Lock_Timer_Job`(IN p_Timer_Job_Id varchar(128), IN p_Machine_Name varchar(128))
BEGIN
    UPDATE `timer_jobs`
       SET `Locked` = 1, `Machine_Name` = p_Machine_Name, `Locked_Date` = NOW()
     WHERE `PK_Timer_Job_Id` = p_Timer_Job_Id AND `Locked` = 0;

    SELECT ROW_COUNT() > 0 AS `Locked`;
END$$

-- Unlock_Timer_Job: the machine releases the job it holds; Locked tells whether the job is still
-- locked afterwards (by another machine).
CREATE PROCEDURE `Unlock_Timer_Job`(IN p_Timer_Job_Id varchar(128), IN p_Machine_Name varchar(128))
BEGIN
    UPDATE `timer_jobs`
       SET `Locked` = 0, `Machine_Name` = NULL, `Locked_Date` = NULL
     WHERE `PK_Timer_Job_Id` = p_Timer_Job_Id AND `Machine_Name` = p_Machine_Name;

    SELECT EXISTS (SELECT 1 FROM `timer_jobs` WHERE `PK_Timer_Job_Id` = p_Timer_Job_Id AND `Locked` = 1) AS `Locked`;
END$$

-- Clear_Jobs: releases every job the machine holds (called when the machine starts); the rows
-- returned are the locks it still holds, none.
CREATE PROCEDURE `Clear_Jobs`(IN p_Machine_Name varchar(128))
BEGIN
    UPDATE `timer_jobs`
       SET `Locked` = 0, `Machine_Name` = NULL, `Locked_Date` = NULL
     WHERE `Machine_Name` = p_Machine_Name;

    SELECT `Locked` FROM `timer_jobs` WHERE `Machine_Name` = p_Machine_Name;
END$$

-- Fill_Organization_Tree: fills the temporary table organization_tree with an organization (Level 0)
-- and the organizations below it, level by level down to p_Level (all when NULL). A NULL id starts
-- from every top organization; a NULL version (or a date) takes the organization's versions that
-- In_Tree_View admits. Without a date a child hangs from the parent version it names; with a date
-- from its parent's version in force that day.
CREATE PROCEDURE `Fill_Organization_Tree`(IN p_Organization_Id int, IN p_Organization_Version int, IN p_Level int,
    IN p_Record_State_Type_Id_List varchar(1024), IN p_Filter_Date datetime)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS `organization_tree`;

    CREATE TEMPORARY TABLE `organization_tree` AS
    WITH RECURSIVE `tree` AS (
        SELECT o.`PK_Organization_Id`, o.`PK_Organization_Version`,
               o.`Fk_Organization_Parent_Id`, o.`Fk_Organization_Parent_Version`,
               o.`FK_Record_State_Type_Id`, CAST(0 AS INT) AS `Level`
          FROM `organizations` o
         WHERE (p_Organization_Id IS NULL AND o.`Fk_Organization_Parent_Id` IS NULL
                OR o.`PK_Organization_Id` = p_Organization_Id
                   AND (p_Organization_Version IS NULL OR p_Filter_Date IS NOT NULL OR o.`PK_Organization_Version` = p_Organization_Version))
           AND `In_Tree_View`(o.`Deleted`, o.`In_History`, o.`FK_Record_State_Type_Id`, o.`Approved`, o.`Updated`,
                              o.`Start_Date`, o.`End_Date`, p_Record_State_Type_Id_List, p_Filter_Date)
        UNION ALL
        SELECT c.`PK_Organization_Id`, c.`PK_Organization_Version`,
               t.`PK_Organization_Id`, t.`PK_Organization_Version`,
               c.`FK_Record_State_Type_Id`, t.`Level` + 1
          FROM `tree` t
          JOIN `organizations` c ON c.`Fk_Organization_Parent_Id` = t.`PK_Organization_Id`
                                AND (p_Filter_Date IS NOT NULL OR c.`Fk_Organization_Parent_Version` = t.`PK_Organization_Version`)
         WHERE (p_Level IS NULL OR t.`Level` < p_Level)
           AND `In_Tree_View`(c.`Deleted`, c.`In_History`, c.`FK_Record_State_Type_Id`, c.`Approved`, c.`Updated`,
                              c.`Start_Date`, c.`End_Date`, p_Record_State_Type_Id_List, p_Filter_Date)
    )
    SELECT * FROM `tree`;
END$$

-- GetTreeView: the organization version and every live organization below it, parents first
-- (every top organization and its tree when the id is NULL).
CREATE PROCEDURE `GetTreeView`(IN p_Organization_Id int, IN p_Organization_Version int)
BEGIN
    CALL `Fill_Organization_Tree`(p_Organization_Id, p_Organization_Version, NULL, NULL, NULL);

    SELECT `PK_Organization_Id`, `PK_Organization_Version`,
           `Fk_Organization_Parent_Id` AS `FK_Organization_Parent_Id`,
           `Fk_Organization_Parent_Version` AS `FK_Organization_Parent_Version`,
           `FK_Record_State_Type_Id`
      FROM `organization_tree`
     ORDER BY `Level`, `PK_Organization_Id`, `PK_Organization_Version`;
END$$

-- GetReverseTreeView: the organization version and the organizations above it, from the top one
-- down to it.
CREATE PROCEDURE `GetReverseTreeView`(IN p_Organization_Id int, IN p_Organization_Version int)
BEGIN
    WITH RECURSIVE `branch` AS (
        SELECT o.`PK_Organization_Id`, o.`PK_Organization_Version`,
               o.`Fk_Organization_Parent_Id`, o.`Fk_Organization_Parent_Version`,
               o.`FK_Record_State_Type_Id`, CAST(0 AS INT) AS `Depth`
          FROM `organizations` o
         WHERE o.`PK_Organization_Id` = p_Organization_Id
           AND (o.`PK_Organization_Version` = p_Organization_Version
                OR p_Organization_Version IS NULL AND o.`In_History` = 0 AND o.`Deleted` = 0)
        UNION ALL
        SELECT p.`PK_Organization_Id`, p.`PK_Organization_Version`,
               p.`Fk_Organization_Parent_Id`, p.`Fk_Organization_Parent_Version`,
               p.`FK_Record_State_Type_Id`, b.`Depth` + 1
          FROM `branch` b
          JOIN `organizations` p ON p.`PK_Organization_Id` = b.`Fk_Organization_Parent_Id`
                                AND p.`PK_Organization_Version` = b.`Fk_Organization_Parent_Version`
    )
    SELECT `PK_Organization_Id`, `PK_Organization_Version`,
           `Fk_Organization_Parent_Id` AS `FK_Organization_Parent_Id`,
           `Fk_Organization_Parent_Version` AS `FK_Organization_Parent_Version`,
           `FK_Record_State_Type_Id`
      FROM `branch`
     ORDER BY `Depth` DESC;
END$$

-- ReportOrganizationCount: how many organizations the tree of GetTreeView holds, the organization
-- itself included.
CREATE PROCEDURE `ReportOrganizationCount`(IN p_Organization_Id int, IN p_Organization_Version int)
BEGIN
    CALL `Fill_Organization_Tree`(p_Organization_Id, p_Organization_Version, NULL, NULL, NULL);

    SELECT COUNT(DISTINCT `PK_Organization_Id`) AS `Count` FROM `organization_tree`;
END$$

-- Tree_View: the rows of TodayTreeView and DateTreeView. One row per organization of the tree
-- (Level 0 for the organization asked for), plus one row per service and one per point of care
-- (with each service offered there) that the organization holds; names in the given language.
CREATE PROCEDURE `Tree_View`(IN p_Organization_Id int, IN p_Organization_Version int, IN p_Level int,
    IN p_Language varchar(2), IN p_Record_State_Type_Id_List varchar(1024), IN p_Filter_Date datetime)
BEGIN
    CALL `Fill_Organization_Tree`(p_Organization_Id, p_Organization_Version, p_Level, p_Record_State_Type_Id_List, p_Filter_Date);

    SELECT t.`PK_Organization_Id`, t.`PK_Organization_Version`,
           t.`Fk_Organization_Parent_Id` AS `FK_Organization_Parent_Id`,
           t.`Fk_Organization_Parent_Version` AS `FK_Organization_Parent_Version`,
           t.`Level`, COALESCE(ot.`Name`, o.`Name`) AS `Name`,
           o.`Can_Have_Points_Of_Care`, o.`Can_Have_Services`, o.`Group_Name`,
           o.`FK_Record_State_Type_Id`, o.`Organization_Active`, o.`Tree_Order`,
           x.`Service_Id`, x.`Service_Version`, x.`Service_Name`, x.`Service_Record_State_Type_Id`, x.`Service_Active`,
           x.`Poc_Id`, x.`Poc_Version`, x.`Poc_Name`, x.`Poc_Record_State_Type_Id`, x.`Poc_Active`,
           x.`Poc_Service_Id`, x.`Poc_Service_Version`, x.`Poc_Service_Name`,
           x.`Poc_Service_Record_State_Type_Id`, x.`Poc_Service_Active`,
           IFNULL(x.`Poc_Service_External`, 0) AS `Poc_Service_External`
      FROM `organization_tree` t
      JOIN `organizations` o ON o.`PK_Organization_Id` = t.`PK_Organization_Id` AND o.`PK_Organization_Version` = t.`PK_Organization_Version`
      LEFT JOIN `organization_texts` ot ON ot.`FK_Organization_Id` = o.`PK_Organization_Id`
                                       AND ot.`FK_Organization_Version` = o.`PK_Organization_Version` AND ot.`Language` = p_Language
      LEFT JOIN (
            SELECT s.`Fk_Organization_Parent_Id` AS `Parent_Id`, s.`Fk_Organization_Parent_Version` AS `Parent_Version`,
                   s.`PK_Service_Id` AS `Service_Id`, s.`PK_Service_Version` AS `Service_Version`,
                   COALESCE(st.`Name`, s.`Name`) AS `Service_Name`,
                   s.`FK_Record_State_Type_Id` AS `Service_Record_State_Type_Id`, s.`Service_Active`,
                   NULL AS `Poc_Id`, NULL AS `Poc_Version`, NULL AS `Poc_Name`, NULL AS `Poc_Record_State_Type_Id`, NULL AS `Poc_Active`,
                   NULL AS `Poc_Service_Id`, NULL AS `Poc_Service_Version`, NULL AS `Poc_Service_Name`,
                   NULL AS `Poc_Service_Record_State_Type_Id`, NULL AS `Poc_Service_Active`, NULL AS `Poc_Service_External`
              FROM `services` s
              LEFT JOIN `service_texts` st ON st.`FK_Service_Id` = s.`PK_Service_Id`
                                          AND st.`FK_Service_Version` = s.`PK_Service_Version` AND st.`Language` = p_Language
             WHERE `In_Tree_View`(s.`Deleted`, s.`In_History`, s.`FK_Record_State_Type_Id`, s.`Approved`, s.`Updated`,
                                  s.`Start_Date`, s.`End_Date`, p_Record_State_Type_Id_List, p_Filter_Date)
            UNION ALL
            SELECT p.`Fk_Organization_Parent_Id`, p.`Fk_Organization_Parent_Version`,
                   NULL, NULL, NULL, NULL, NULL,
                   p.`PK_Point_Of_Care_Id`, p.`PK_Point_Of_Care_Version`, COALESCE(pt.`Name`, p.`Name`),
                   p.`FK_Record_State_Type_Id`, p.`Point_Of_Care_Active`,
                   ps.`PK_Service_Id`, ps.`PK_Service_Version`, COALESCE(pst.`Name`, ps.`Name`),
                   ps.`FK_Record_State_Type_Id`, ps.`Service_Active`,
                   ps.`Fk_Organization_Parent_Id` <> p.`Fk_Organization_Parent_Id`
              FROM `points_of_care` p
              LEFT JOIN `point_of_care_texts` pt ON pt.`FK_Point_Of_Care_Id` = p.`PK_Point_Of_Care_Id`
                                                AND pt.`FK_Point_Of_Care_Version` = p.`PK_Point_Of_Care_Version` AND pt.`Language` = p_Language
              LEFT JOIN (`services_points_of_care` spc
                         JOIN `services` ps ON ps.`PK_Service_Id` = spc.`FK_Service_Id`
                                           AND (p_Filter_Date IS NOT NULL OR ps.`PK_Service_Version` = spc.`FK_Service_Version`)
                                           AND `In_Tree_View`(ps.`Deleted`, ps.`In_History`, ps.`FK_Record_State_Type_Id`, ps.`Approved`, ps.`Updated`,
                                                              ps.`Start_Date`, ps.`End_Date`, p_Record_State_Type_Id_List, p_Filter_Date))
                     ON spc.`FK_Point_Of_Care_Id` = p.`PK_Point_Of_Care_Id` AND spc.`FK_Point_Of_Care_Version` = p.`PK_Point_Of_Care_Version`
                    AND (spc.`Obsoleted_Date` IS NULL OR spc.`Obsoleted_Date` >= p_Filter_Date + INTERVAL 1 DAY)
              LEFT JOIN `service_texts` pst ON pst.`FK_Service_Id` = ps.`PK_Service_Id`
                                           AND pst.`FK_Service_Version` = ps.`PK_Service_Version` AND pst.`Language` = p_Language
             WHERE `In_Tree_View`(p.`Deleted`, p.`In_History`, p.`FK_Record_State_Type_Id`, p.`Approved`, p.`Updated`,
                                  p.`Start_Date`, p.`End_Date`, p_Record_State_Type_Id_List, p_Filter_Date)
         ) x ON x.`Parent_Id` = t.`PK_Organization_Id`
            AND (p_Filter_Date IS NOT NULL OR x.`Parent_Version` = t.`PK_Organization_Version`)
     ORDER BY t.`Level`, o.`Tree_Order`, t.`PK_Organization_Id`, t.`PK_Organization_Version`,
              x.`Service_Name`, x.`Poc_Name`, x.`Poc_Service_Name`;
END$$

-- TodayTreeView: the tree as it stands, keeping the versions whose state is in the list.
CREATE PROCEDURE `TodayTreeView`(IN p_Organization_Id int, IN p_Organization_Version int, IN p_Level int,
    IN p_Language varchar(2), IN p_Record_State_Type_Id_List varchar(1024))
BEGIN
    CALL `Tree_View`(p_Organization_Id, p_Organization_Version, p_Level, p_Language, p_Record_State_Type_Id_List, NULL);
END$$

-- DateTreeView: the tree as it stood on the given day, made of the versions in force that day.
CREATE PROCEDURE `DateTreeView`(IN p_Organization_Id int, IN p_Organization_Version int, IN p_Level int,
    IN p_Language varchar(2), IN p_Filter_Date datetime)
BEGIN
    CALL `Tree_View`(p_Organization_Id, p_Organization_Version, p_Level, p_Language, NULL, p_Filter_Date);
END$$