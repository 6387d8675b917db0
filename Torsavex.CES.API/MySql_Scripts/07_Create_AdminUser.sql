-- The administrator, user 1: the creator (FK_Created_By) of the rows the start-up seeds. The empty
-- password tells the start-up to set its user name, e-mail and password from SystemUsers:Admin.
INSERT INTO `users` (`PK_User_Id`, `Username`, `Email`, `Name`, `Display_Name`, `Password`, `Is_GRA_User`,
    `Wrong_Tries`, `Blocked`, `Language`, `Notification_System`, `Notification_Email`,
    `Created`, `FK_Created_By`, `Active`, `Deleted`)
VALUES (1, 'admin', 'admin', 'Administrador', 'Administrador', NULL, 0,
    0, 0, 'pt', 0, 0,
    NOW(), 1, 1, 0)$$