-- Economic activities (CAE, section O, public administration). Activity 1 is the one the start-up
-- gives the organizations and services it creates; activity 1776 is the one the imports give a row
-- without an activity.
INSERT INTO `economic_activities` (`PK_Economic_Activity_Id`, `CAE_Section`, `CAE_Division`, `CAE_Group`, `CAE_Class`, `CAE_Subclass`,
    `CAE_Designation`, `Created`, `FK_Created_By`, `Active`, `Deleted`)
VALUES (1, 'O', 84, 841, 8411, 84112, 'Administração regional autónoma', NOW(), 1, 1, 0),
       (2, 'O', 84, 841, 8411, 84111, 'Administração central', NOW(), 1, 1, 0),
       (3, 'O', 84, 841, 8411, 84113, 'Administração local', NOW(), 1, 1, 0),
       (4, 'O', 84, 841, 8412, 84120, 'Administração pública - atividades de saúde, educação, cultura e outras atividades sociais', NOW(), 1, 1, 0),
       (5, 'O', 84, 841, 8413, 84130, 'Administração pública - atividades económicas', NOW(), 1, 1, 0),
       (6, 'O', 84, 843, 8430, 84300, 'Segurança social obrigatória', NOW(), 1, 1, 0),
       (1776, 'O', 84, 842, 8424, 84240, 'Segurança e ordem pública', NOW(), 1, 1, 0)$$

INSERT INTO `economic_activity_texts` (`FK_Economic_Activities_Id`, `Language`, `Designation`)
VALUES (1, 'pt', 'Administração regional autónoma'), (1, 'en', 'Autonomous regional administration'),
       (2, 'pt', 'Administração central'), (2, 'en', 'Central administration'),
       (3, 'pt', 'Administração local'), (3, 'en', 'Local administration'),
       (4, 'pt', 'Administração pública - atividades de saúde, educação, cultura e outras atividades sociais'),
       (4, 'en', 'Public administration - health, education, culture and other social activities'),
       (5, 'pt', 'Administração pública - atividades económicas'), (5, 'en', 'Public administration - economic activities'),
       (6, 'pt', 'Segurança social obrigatória'), (6, 'en', 'Compulsory social security'),
       (1776, 'pt', 'Segurança e ordem pública'), (1776, 'en', 'Public order and safety')$$