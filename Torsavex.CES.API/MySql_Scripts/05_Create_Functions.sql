-- GetNextValue(key): the next number of the named counter (1 for a key not used before).
CREATE FUNCTION `GetNextValue`(p_Key varchar(64)) RETURNS int
    MODIFIES SQL DATA
BEGIN
    DECLARE v_Value int;

    INSERT INTO `sequences` (`Name`, `Value`) VALUES (p_Key, 1)
        ON DUPLICATE KEY UPDATE `Value` = `Value` + 1;

    SELECT `Value` INTO v_Value FROM `sequences` WHERE `Name` = p_Key;

    RETURN v_Value;
END$$

-- In_Tree_View: whether a version of an organization, service or point of care belongs in a tree.
-- Without a date: a live version (not deleted, not in history) whose state is in the comma-separated
-- list (any state when the list is NULL). With a date: the version in force that day (approved by
-- the end of the day, not sent to history before the day ended, and within its start/end dates).
CREATE FUNCTION `In_Tree_View`(p_Deleted tinyint, p_In_History tinyint, p_Record_State_Type_Id int,
    p_Approved datetime, p_Updated datetime, p_Start_Date date, p_End_Date date,
    p_Record_State_Type_Id_List varchar(1024), p_Filter_Date datetime) RETURNS tinyint
    DETERMINISTIC
RETURN p_Deleted = 0 AND IF(p_Filter_Date IS NULL,
    p_In_History = 0 AND (p_Record_State_Type_Id_List IS NULL OR FIND_IN_SET(p_Record_State_Type_Id, p_Record_State_Type_Id_List) > 0),
    p_Approved < p_Filter_Date + INTERVAL 1 DAY
        AND (p_In_History = 0 OR p_Updated >= p_Filter_Date + INTERVAL 1 DAY)
        AND (p_Start_Date IS NULL OR p_Start_Date <= p_Filter_Date)
        AND (p_End_Date IS NULL OR p_End_Date >= p_Filter_Date))$$