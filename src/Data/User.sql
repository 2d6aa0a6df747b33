CREATE TABLE ArchiveUserData (ID INTEGER PRIMARY KEY, DBVersion INTEGER, Coin INTEGER, Diamond INTEGER, Soul INTEGER, Hp INTEGER, DayCount INTEGER, MaxDays INTEGER, WeekCount INTEGER, DeathCount INTEGER, KillCount INTEGER, RateTimes INTEGER, ADTimes INTEGER, OpSensitive REAL, IsSoundOn INTEGER, IsFirstBoot INTEGER, IsDeathBoot INTEGER, IsDeathCleanUp INTEGER, IsBattleWeaponDirty INTEGER);
INSERT INTO ArchiveUserData (ID, DBVersion, Coin, Diamond, Soul, Hp, DayCount, MaxDays, WeekCount, DeathCount, KillCount, RateTimes, ADTimes, OpSensitive, IsSoundOn, IsFirstBoot, IsDeathBoot, IsDeathCleanUp, IsBattleWeaponDirty) VALUES (1, 1, 0, 0, 0, 100, 0, 0, 1, 0, 0, 0, 0, 0.5, 1, 1, 0, 0, 0);

CREATE TABLE ArchiveWeaponData (WeaponBaseID TEXT PRIMARY KEY, Level INTEGER, IsEquiped INTEGER, Count INTEGER, Bullet INTEGER);

CREATE TABLE ArchiveMercData (ID TEXT PRIMARY KEY, Level INTEGER, IsEquiped INTEGER, Count INTEGER);

CREATE TABLE ArchiveSkillData (ID TEXT PRIMARY KEY, Level INTEGER);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000001', 0);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000002', 0);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000003', 0);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000004', 0);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000005', 0);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000006', 0);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000007', 0);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000008', 0);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000009', 0);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000010', 0);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000011', 0);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000012', 0);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000013', 0);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000014', 0);
INSERT INTO ArchiveSkillData (ID, Level) VALUES ('SKL000015', 0);

CREATE TABLE ArchiveADData (ID INTEGER PRIMARY KEY, ADIconVersion1 INTEGER, ADIconVersion2 INTEGER, ADIconVersion3 INTEGER, ADIconVersion4 INTEGER, ADIconVersion5 INTEGER, ADIconVersion6 INTEGER);
INSERT INTO ArchiveADData (ID, ADIconVersion1, ADIconVersion2, ADIconVersion3, ADIconVersion4, ADIconVersion5, ADIconVersion6) VALUES (1, 0, 0, 0, 0, 0, 0);
