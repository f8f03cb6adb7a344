-- Game database (read-only): built into StreamingAssets/1.db by src/Game.csproj.
CREATE TABLE disease_categories (id INTEGER PRIMARY KEY, name TEXT NOT NULL DEFAULT '');
CREATE TABLE diseases (id INTEGER PRIMARY KEY, name TEXT NOT NULL DEFAULT '', disease_category_id INTEGER NOT NULL DEFAULT 0, level_id INTEGER NOT NULL DEFAULT 1, fame INTEGER NOT NULL DEFAULT 0, money INTEGER NOT NULL DEFAULT 0);
CREATE TABLE symptoms (id INTEGER PRIMARY KEY, name TEXT NOT NULL DEFAULT '', descriptions TEXT NOT NULL DEFAULT '', room_id INTEGER NOT NULL DEFAULT 0);
CREATE TABLE disease_symptoms (disease_id INTEGER NOT NULL, symptom_id INTEGER NOT NULL, PRIMARY KEY (disease_id, symptom_id));
CREATE TABLE treatments (id INTEGER PRIMARY KEY, name TEXT NOT NULL DEFAULT '', level_id INTEGER NOT NULL DEFAULT 1, cost INTEGER NOT NULL DEFAULT 0, descriptions TEXT NOT NULL DEFAULT '', fame INTEGER NOT NULL DEFAULT 0, income INTEGER NOT NULL DEFAULT 0);
CREATE TABLE disease_treatments (disease_id INTEGER NOT NULL, treatment_id INTEGER NOT NULL, PRIMARY KEY (disease_id, treatment_id));
CREATE TABLE room_categories (id INTEGER PRIMARY KEY, name TEXT NOT NULL DEFAULT '');
CREATE TABLE room_abilities (id INTEGER PRIMARY KEY, valued REAL NOT NULL DEFAULT 0, config TEXT NOT NULL DEFAULT '', prefabs TEXT NOT NULL DEFAULT '');
CREATE TABLE rooms (id INTEGER PRIMARY KEY, name TEXT NOT NULL DEFAULT '', room_category_id INTEGER NOT NULL DEFAULT 0, level_id INTEGER NOT NULL DEFAULT 1, descriptions TEXT NOT NULL DEFAULT '', feed TEXT NOT NULL DEFAULT '', ttl INTEGER NOT NULL DEFAULT 0, cost REAL NOT NULL DEFAULT 0, room_ability_id INTEGER NOT NULL DEFAULT 0, icon1 TEXT NOT NULL DEFAULT '', icon2 TEXT NOT NULL DEFAULT '', icon3 TEXT NOT NULL DEFAULT '', icon4 TEXT NOT NULL DEFAULT '', image TEXT NOT NULL DEFAULT '');
CREATE TABLE levels (id INTEGER PRIMARY KEY, fame INTEGER NOT NULL DEFAULT 0, title TEXT NOT NULL DEFAULT '');
CREATE TABLE names (name TEXT NOT NULL DEFAULT '', gender INTEGER NOT NULL DEFAULT 0);
CREATE TABLE vips (name TEXT NOT NULL DEFAULT '', gender INTEGER NOT NULL DEFAULT 0, fame REAL NOT NULL DEFAULT 0, money REAL NOT NULL DEFAULT 0);
CREATE TABLE quest_types (id INTEGER PRIMARY KEY, name TEXT NOT NULL DEFAULT '');
CREATE TABLE quests (id INTEGER PRIMARY KEY, name TEXT NOT NULL DEFAULT '', fame INTEGER NOT NULL DEFAULT 0, money INTEGER NOT NULL DEFAULT 0, quantity TEXT NOT NULL DEFAULT '', quantity_type TEXT NOT NULL DEFAULT '', level_id INTEGER NOT NULL DEFAULT 1, description TEXT NOT NULL DEFAULT '', tag TEXT NOT NULL DEFAULT '', quest_type_id INTEGER NOT NULL DEFAULT 0);

INSERT INTO disease_categories (id,name) VALUES (1,'Injury'),(2,'Infection'),(3,'Digestive');
INSERT INTO diseases (id,name,disease_category_id,level_id,fame,money) VALUES
(1,'Ankle Sprain',1,1,5,20),
(2,'Common Cold',2,2,6,25),
(3,'Food Poisoning',3,3,8,35),
(4,'Broken Arm',1,4,10,45),
(5,'Chest Infection',2,5,12,55),
(6,'Stomach Ulcer',3,6,15,70);
INSERT INTO symptoms (id,name,descriptions,room_id) VALUES
(1,'Swelling','The joint is puffy and warm to the touch.',0),
(2,'Sharp Pain','It hurts to move or to put weight on it.',0),
(3,'Recent Fall','The records show a fall earlier this week.',1),
(4,'Runny Nose','The nose will not stop running.',0),
(5,'Sneezing','Sneezes every few minutes.',0),
(6,'Fever','The temperature is well above normal.',2),
(7,'Nausea','Feels sick to the stomach.',0),
(8,'Stomach Cramps','Painful cramps come and go.',0),
(9,'High White Cells','The blood test shows the body fighting an infection.',3),
(10,'Fracture','The scan shows a crack in the bone.',4),
(11,'Cough','A deep cough that brings up phlegm.',0),
(12,'Chest Shadow','The scan shows a cloudy patch on the lung.',4),
(13,'Inflamed Lining','The camera shows a sore in the stomach lining.',5);
INSERT INTO disease_symptoms (disease_id,symptom_id) VALUES
(1,1),(1,2),(1,3),
(2,4),(2,5),(2,6),
(3,7),(3,8),(3,9),
(4,1),(4,2),(4,10),
(5,11),(5,6),(5,9),(5,12),
(6,8),(6,7),(6,13);
INSERT INTO treatments (id,name,level_id,cost,descriptions,fame,income) VALUES
(1,'Ice Pack',1,10,'Cools a sprain and brings the swelling down.',10,30),
(2,'Painkillers',2,15,'Takes the edge off the pain.',12,40),
(3,'Cough Syrup',2,15,'Soothes a sore throat and calms a cough.',12,40),
(4,'Antibiotics',3,25,'Fights bacterial infections.',15,60),
(5,'Rehydration Salts',3,20,'Replaces the water and salts the body lost.',14,50),
(6,'Elastic Bandage',4,30,'Supports a weak joint or limb.',18,70),
(7,'Plaster Cast',4,40,'Holds a broken bone still while it heals.',20,90),
(8,'Antacid',6,30,'Settles the acid in the stomach.',22,100);
INSERT INTO disease_treatments (disease_id,treatment_id) VALUES
(1,1),(1,2),(1,6),
(2,3),(2,2),(2,5),
(3,5),(3,4),(3,8),
(4,7),(4,2),(4,6),
(5,4),(5,3),(5,2),
(6,8),(6,4);
INSERT INTO room_categories (id,name) VALUES (1,'Admin'),(2,'Diagnosis'),(3,'VIP');
INSERT INTO room_abilities (id,valued,config,prefabs) VALUES
(1,0.0,'','statistics'),
(2,0.0,'',''),
(3,0.1,'Bonus.Correct.Money',''),
(5,0.0,'',''),
(14,0.0,'','mania');
INSERT INTO rooms (id,name,room_category_id,level_id,descriptions,feed,ttl,cost,room_ability_id,icon1,image) VALUES
(1,'Registry',2,1,'Reveals symptoms found in the patient records.','The registry keeps every patient record.',0,300.0,0,'icn_eff_symptom_2731x1536','icn_eff_symptom_2731x1536'),
(2,'Triage Room',2,2,'Reveals a fever.','Nurses check every patient here first.',1,500.0,0,'icn_eff_symptom_2731x1536','icn_eff_symptom_2731x1536'),
(3,'Blood Test Room',2,3,'Reveals infections in the blood.','Blood samples are tested here.',2,800.0,0,'icn_eff_symptom_2731x1536','icn_eff_symptom_2731x1536'),
(4,'Radiology Room',2,4,'Reveals fractures and chest shadows.','Scans are taken here.',2,1200.0,0,'icn_eff_symptom_2731x1536','icn_eff_symptom_2731x1536'),
(5,'Endoscopy Room',2,6,'Reveals damage inside the stomach.','A tiny camera looks inside the stomach.',3,1800.0,0,'icn_eff_symptom_2731x1536','icn_eff_symptom_2731x1536'),
(10,'Laboratory',1,3,'Makes free treatment items every day.','The lab brews fresh treatments.',2,1000.0,2,'icn_eff_lab_2731x1536','icn_eff_lab_2731x1536'),
(11,'Accounts Office',1,4,'Earns 10 percent more money for each correct treatment.','The accountants count every coin.',2,1500.0,3,'icn_eff_money_2731x1536','icn_eff_money_2731x1536'),
(15,'Filing Room',1,2,'Opens the hospital statistics.','Every record is filed here.',1,600.0,1,'icn_eff_statistic_2731x1536','icn_eff_statistic_2731x1536'),
(20,'VIP Suite',3,5,'Attracts VIP patients who boost your earnings.','Only the finest for the finest.',3,2500.0,5,'icn_eff_vip_2731x1536','icn_eff_vip_2731x1536'),
(48,'Ambulance Dispatch',1,8,'Brings rushes of emergency patients.','Ambulances wait for the next call.',3,3000.0,14,'icn_eff_emergency_2731x1536','icn_eff_emergency_2731x1536');
INSERT INTO levels (id,fame,title) VALUES
(1,30,'Intern'),(2,90,'Intern'),(3,180,'Intern'),(4,300,'Intern'),(5,450,'Intern'),
(6,630,'Junior Doctor'),(7,840,'Junior Doctor'),(8,1080,'Junior Doctor'),(9,1350,'Junior Doctor'),(10,1650,'Junior Doctor'),
(11,1980,'Resident'),(12,2340,'Resident'),(13,2730,'Resident'),(14,3150,'Resident'),(15,3600,'Resident'),
(16,4080,'Senior Resident'),(17,4590,'Senior Resident'),(18,5130,'Senior Resident'),(19,5700,'Senior Resident'),(20,6300,'Senior Resident'),
(21,6930,'Registrar'),(22,7590,'Registrar'),(23,8280,'Registrar'),(24,9000,'Registrar'),(25,9750,'Registrar'),
(26,10530,'Specialist'),(27,11340,'Specialist'),(28,12180,'Specialist'),(29,13050,'Specialist'),(30,13950,'Specialist'),
(31,14880,'Consultant'),(32,15840,'Consultant'),(33,16830,'Consultant'),(34,17850,'Consultant'),(35,18900,'Consultant'),
(36,19980,'Head of Department'),(37,21090,'Head of Department'),(38,22230,'Head of Department'),(39,23400,'Head of Department'),(40,24600,'Head of Department'),
(41,25830,'Chief of Medicine'),(42,27090,'Chief of Medicine'),(43,28380,'Chief of Medicine'),(44,29700,'Chief of Medicine'),(45,31050,'Chief of Medicine'),
(46,32430,'Hospital Director'),(47,33840,'Hospital Director'),(48,35280,'Hospital Director'),(49,36750,'Hospital Director'),(50,38250,'Hospital Director');
INSERT INTO names (name,gender) VALUES
('Alice',0),('Grace',0),('Hannah',0),('Maria',0),('Nora',0),('Sophie',0),
('Ben',1),('David',1),('George',1),('Leo',1),('Omar',1),('Sam',1);
INSERT INTO vips (name,gender,fame,money) VALUES ('Tycoon',1,0.1,0.3),('Diva',0,0.3,0.1);
INSERT INTO quest_types (id,name) VALUES
(1,'Diagnose Symptoms Correct'),(2,'Treatment Item Purchase'),(3,'Refer To Doctor'),
(4,'Room Working'),(5,'Disease Treatment Correct'),(6,'Obtain Title');
INSERT INTO quests (id,name,fame,money,quantity,quantity_type,level_id,description,tag,quest_type_id) VALUES
(1,'Correct diagnoses: @',10,50,'3','System.Int64',1,'Diagnose 3 patients correctly.','',1),
(2,'Ice Packs bought: @',5,30,'5','System.Int64',1,'Buy 5 Ice Packs.','Ice Pack',2),
(3,'Patients referred: @',10,60,'2','System.Int64',2,'Refer 2 patients to a doctor.','',3),
(4,'Triage Room working: @',15,80,'1','System.Int64',2,'Build a Triage Room and open it.','Triage Room',4),
(5,'Common Colds cured: @',20,100,'3','System.Int64',3,'Cure 3 patients with a Common Cold.','Common Cold',5),
(6,'Junior Doctor title: @',30,150,'Junior Doctor','System.String',4,'Earn the title of Junior Doctor.','',6);
