-- Tables and the sp_* procedures that SqlDataProvider calls, for MariaDB.
-- Ids are CHAR(36) from UUID() (read back as Guid); booleans are TINYINT(1) (read back as bool).
-- Procedure parameters carry a p_ prefix so that they never stand for a column of the same name.
-- Insert returns the new id; Update and Delete return ROW_COUNT(); a value the readers need but the
-- callers may send as NULL is defaulted here (NoId is Guid.Empty, the callers' "no link").

CREATE TABLE Subnets (SubnetId CHAR(36) NOT NULL PRIMARY KEY, ConfigurationId CHAR(36), IP VARCHAR(50), Mask VARCHAR(50),
  StartIP VARCHAR(50), EndIP VARCHAR(50), StartInt BIGINT, EndInt BIGINT);
CREATE TABLE `Groups` (GroupId CHAR(36) NOT NULL PRIMARY KEY, ConfigurationId CHAR(36), Name VARCHAR(255));
CREATE TABLE Categories (CategoryId CHAR(36) NOT NULL PRIMARY KEY, Name VARCHAR(255));
CREATE TABLE Subcategories (SubcategoryId CHAR(36) NOT NULL PRIMARY KEY, CategoryId CHAR(36) NOT NULL, Name VARCHAR(255));
CREATE TABLE Settings (SettingId CHAR(36) NOT NULL PRIMARY KEY, CategoryId CHAR(36) NOT NULL, SubcategoryId CHAR(36) NOT NULL,
  Name VARCHAR(255), SettingIndex INT, Encrypted TINYINT(1) NOT NULL);
CREATE TABLE Configurations (ConfigurationId CHAR(36) NOT NULL PRIMARY KEY, Name VARCHAR(255), Description TEXT,
  IsDefault TINYINT(1) NOT NULL);
CREATE TABLE ConfigurationSettings (ConfigurationSettingId CHAR(36) NOT NULL PRIMARY KEY, ConfigurationId CHAR(36) NOT NULL,
  SettingId CHAR(36) NOT NULL, Active TINYINT(1), PermissionFlag VARCHAR(50), Value TEXT, Pattern TEXT, Replacement TEXT,
  UNIQUE KEY (ConfigurationId, SettingId));
CREATE TABLE Models (ModelId CHAR(36) NOT NULL PRIMARY KEY, Name VARCHAR(255), ErrorMessage TEXT, ConfigurationId CHAR(36));
CREATE TABLE Firmwares (FirmwareId CHAR(36) NOT NULL PRIMARY KEY, ModelId CHAR(36), ConfigurationId CHAR(36), Version VARCHAR(255),
  Description TEXT, BootLoader VARCHAR(255), UpgardeTo CHAR(36), SendXML TINYINT(1), FileUrl VARCHAR(1000));
CREATE TABLE Users (UserId CHAR(36) NOT NULL PRIMARY KEY, GroupId CHAR(36), UserName VARCHAR(255), Password TEXT,
  PasswordUpdate DATETIME, PasswordUpdateAD DATETIME, CreatedDate DATETIME, UpdatedDate DATETIME, LastAccessDate DATETIME);
CREATE TABLE Phones (PhoneId CHAR(36) NOT NULL PRIMARY KEY, MacAddress VARCHAR(50), UserId CHAR(36), ConfigurationId CHAR(36),
  IpAddress VARCHAR(50), SubnetId CHAR(36), SerialNumber VARCHAR(255), UserAgent TEXT, ModelId CHAR(36), Model VARCHAR(255),
  FirmwareId CHAR(36), Firmware VARCHAR(255), BootLoader VARCHAR(255), Extension VARCHAR(255), FirstFailedDate DATETIME,
  RegistrationFailed TINYINT(1) NOT NULL, ReRegisterCount INT NOT NULL, HttpClientPass TEXT,
  CreatedDate DATETIME NOT NULL, UpdatedDate DATETIME NOT NULL, KEY (MacAddress));
CREATE TABLE EventLogs (EventLogId CHAR(36) NOT NULL PRIMARY KEY, PhoneId CHAR(36), UserId CHAR(36), MacAddress VARCHAR(50),
  IpAddress VARCHAR(50), UserAgent TEXT, EventSource VARCHAR(255), EventMessage TEXT, EventType VARCHAR(50),
  EventDate DATETIME NOT NULL, KEY (UserId));
CREATE TABLE AppConfigs (Id CHAR(36) NOT NULL PRIMARY KEY, Name VARCHAR(255), Value TEXT);
CREATE TABLE SiteNavs (SiteNavId CHAR(36) NOT NULL PRIMARY KEY, Name VARCHAR(255), ImageUrl VARCHAR(255), ControlUrl VARCHAR(255),
  ParentId CHAR(36), SortOrder INT NOT NULL);

CREATE FUNCTION NoId() RETURNS CHAR(36) DETERMINISTIC RETURN '00000000-0000-0000-0000-000000000000';

DELIMITER //

-- Subnet
CREATE PROCEDURE sp_SubnetInsert(p_ConfigurationId CHAR(36), p_IP VARCHAR(50), p_Mask VARCHAR(50), p_StartIP VARCHAR(50),
  p_EndIP VARCHAR(50), p_StartInt BIGINT, p_EndInt BIGINT)
BEGIN
  DECLARE v_Id CHAR(36) DEFAULT UUID();
  INSERT INTO Subnets VALUES (v_Id, p_ConfigurationId, p_IP, p_Mask, p_StartIP, p_EndIP, p_StartInt, p_EndInt);
  SELECT v_Id;
END//
CREATE PROCEDURE sp_SubnetUpdate(p_SubnetId CHAR(36), p_ConfigurationId CHAR(36), p_IP VARCHAR(50), p_Mask VARCHAR(50),
  p_StartIP VARCHAR(50), p_EndIP VARCHAR(50), p_StartInt BIGINT, p_EndInt BIGINT)
BEGIN
  UPDATE Subnets SET ConfigurationId = p_ConfigurationId, IP = p_IP, Mask = p_Mask, StartIP = p_StartIP, EndIP = p_EndIP,
    StartInt = p_StartInt, EndInt = p_EndInt WHERE SubnetId = p_SubnetId;
  SELECT ROW_COUNT();
END//
CREATE PROCEDURE sp_SubnetDelete(p_SubnetId CHAR(36))
BEGIN DELETE FROM Subnets WHERE SubnetId = p_SubnetId; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_SubnetSelect(p_SubnetId CHAR(36)) SELECT * FROM Subnets WHERE SubnetId = p_SubnetId//
CREATE PROCEDURE sp_SubnetSelectAll() SELECT * FROM Subnets ORDER BY StartInt//
CREATE PROCEDURE sp_SubnetSelectByConfiguration(p_ConfigurationId CHAR(36))
  SELECT * FROM Subnets WHERE ConfigurationId = p_ConfigurationId ORDER BY StartInt//

-- Group
CREATE PROCEDURE sp_GroupInsert(p_ConfigurationId CHAR(36), p_Name VARCHAR(255))
BEGIN
  DECLARE v_Id CHAR(36) DEFAULT UUID();
  INSERT INTO `Groups` VALUES (v_Id, p_ConfigurationId, p_Name);
  SELECT v_Id;
END//
CREATE PROCEDURE sp_GroupUpdate(p_GroupId CHAR(36), p_ConfigurationId CHAR(36), p_Name VARCHAR(255))
BEGIN
  UPDATE `Groups` SET ConfigurationId = p_ConfigurationId, Name = p_Name WHERE GroupId = p_GroupId;
  SELECT ROW_COUNT();
END//
CREATE PROCEDURE sp_GroupDelete(p_GroupId CHAR(36))
BEGIN DELETE FROM `Groups` WHERE GroupId = p_GroupId; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_GroupSelect(p_GroupId CHAR(36)) SELECT * FROM `Groups` WHERE GroupId = p_GroupId//
CREATE PROCEDURE sp_GroupSelectAll() SELECT * FROM `Groups` ORDER BY Name//
CREATE PROCEDURE sp_GroupSelectByConfiguration(p_ConfigurationId CHAR(36))
  SELECT * FROM `Groups` WHERE ConfigurationId = p_ConfigurationId ORDER BY Name//

-- Category
CREATE PROCEDURE sp_CategoryInsert(p_Name VARCHAR(255))
BEGIN
  DECLARE v_Id CHAR(36) DEFAULT UUID();
  INSERT INTO Categories VALUES (v_Id, p_Name);
  SELECT v_Id;
END//
CREATE PROCEDURE sp_CategoryUpdate(p_CategoryId CHAR(36), p_Name VARCHAR(255))
BEGIN UPDATE Categories SET Name = p_Name WHERE CategoryId = p_CategoryId; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_CategoryDelete(p_CategoryId CHAR(36))
BEGIN DELETE FROM Categories WHERE CategoryId = p_CategoryId; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_CategorySelect(p_CategoryId CHAR(36)) SELECT * FROM Categories WHERE CategoryId = p_CategoryId//
CREATE PROCEDURE sp_CategorySelectAll() SELECT * FROM Categories ORDER BY Name//

-- Subcategory: without a category it is stored under NoId, as the reader needs one
CREATE PROCEDURE sp_SubcategoryInsert(p_CategoryId CHAR(36), p_Name VARCHAR(255))
BEGIN
  DECLARE v_Id CHAR(36) DEFAULT UUID();
  INSERT INTO Subcategories VALUES (v_Id, COALESCE(p_CategoryId, NoId()), p_Name);
  SELECT v_Id;
END//
CREATE PROCEDURE sp_SubcategoryUpdate(p_SubcategoryId CHAR(36), p_CategoryId CHAR(36), p_Name VARCHAR(255))
BEGIN
  UPDATE Subcategories SET CategoryId = COALESCE(p_CategoryId, NoId()), Name = p_Name WHERE SubcategoryId = p_SubcategoryId;
  SELECT ROW_COUNT();
END//
CREATE PROCEDURE sp_SubcategoryDelete(p_SubcategoryId CHAR(36))
BEGIN DELETE FROM Subcategories WHERE SubcategoryId = p_SubcategoryId; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_SubcategorySelect(p_SubcategoryId CHAR(36))
  SELECT * FROM Subcategories WHERE SubcategoryId = p_SubcategoryId//
CREATE PROCEDURE sp_SubcategorySelectAll() SELECT * FROM Subcategories ORDER BY Name//
CREATE PROCEDURE sp_SubcategorySelectByCategory(p_CategoryId CHAR(36))
  SELECT * FROM Subcategories WHERE CategoryId = p_CategoryId ORDER BY Name//

-- Setting: a missing category is taken from the subcategory, else NoId; a missing subcategory is NoId
CREATE PROCEDURE sp_SettingInsert(p_CategoryId CHAR(36), p_SubcategoryId CHAR(36), p_Name VARCHAR(255), p_SettingIndex INT,
  p_Encrypted TINYINT(1))
BEGIN
  DECLARE v_Id CHAR(36) DEFAULT UUID();
  INSERT INTO Settings VALUES (v_Id,
    COALESCE(p_CategoryId, (SELECT CategoryId FROM Subcategories WHERE SubcategoryId = p_SubcategoryId), NoId()),
    COALESCE(p_SubcategoryId, NoId()), p_Name, p_SettingIndex, COALESCE(p_Encrypted, 0));
  SELECT v_Id;
END//
CREATE PROCEDURE sp_SettingUpdate(p_SettingId CHAR(36), p_CategoryId CHAR(36), p_SubcategoryId CHAR(36), p_Name VARCHAR(255),
  p_SettingIndex INT, p_Encrypted TINYINT(1))
BEGIN
  UPDATE Settings SET
    CategoryId = COALESCE(p_CategoryId, (SELECT CategoryId FROM Subcategories WHERE SubcategoryId = p_SubcategoryId), NoId()),
    SubcategoryId = COALESCE(p_SubcategoryId, NoId()), Name = p_Name, SettingIndex = p_SettingIndex,
    Encrypted = COALESCE(p_Encrypted, 0)
  WHERE SettingId = p_SettingId;
  SELECT ROW_COUNT();
END//
CREATE PROCEDURE sp_SettingDelete(p_SettingId CHAR(36))
BEGIN DELETE FROM Settings WHERE SettingId = p_SettingId; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_SettingSelect(p_SettingId CHAR(36)) SELECT * FROM Settings WHERE SettingId = p_SettingId//
CREATE PROCEDURE sp_SettingSelectAll() SELECT * FROM Settings ORDER BY Name//
CREATE PROCEDURE sp_SettingSelectByCategory(p_CategoryId CHAR(36))
  SELECT * FROM Settings WHERE CategoryId = p_CategoryId ORDER BY Name//
CREATE PROCEDURE sp_SettingSelectBySubcategory(p_SubcategoryId CHAR(36))
  SELECT * FROM Settings WHERE SubcategoryId = p_SubcategoryId ORDER BY Name//

-- Configuration
CREATE PROCEDURE sp_ConfigurationInsert(p_Name VARCHAR(255), p_Description TEXT, p_IsDefault TINYINT(1))
BEGIN
  DECLARE v_Id CHAR(36) DEFAULT UUID();
  INSERT INTO Configurations VALUES (v_Id, p_Name, p_Description, COALESCE(p_IsDefault, 0));
  SELECT v_Id;
END//
CREATE PROCEDURE sp_ConfigurationUpdate(p_ConfigurationId CHAR(36), p_Name VARCHAR(255), p_Description TEXT,
  p_IsDefault TINYINT(1))
BEGIN
  UPDATE Configurations SET Name = p_Name, Description = p_Description, IsDefault = COALESCE(p_IsDefault, 0)
  WHERE ConfigurationId = p_ConfigurationId;
  SELECT ROW_COUNT();
END//
CREATE PROCEDURE sp_ConfigurationDelete(p_ConfigurationId CHAR(36))
BEGIN DELETE FROM Configurations WHERE ConfigurationId = p_ConfigurationId; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_ConfigurationSelect(p_ConfigurationId CHAR(36))
  SELECT * FROM Configurations WHERE ConfigurationId = p_ConfigurationId//
CREATE PROCEDURE sp_ConfigurationSelectAll() SELECT * FROM Configurations ORDER BY Name//

-- ConfigurationSetting: one row per configuration and setting
CREATE PROCEDURE sp_ConfigurationSettingInsert(p_ConfigurationId CHAR(36), p_SettingId CHAR(36), p_Active TINYINT(1),
  p_PermissionFlag VARCHAR(50), p_Value TEXT, p_Pattern TEXT, p_Replacement TEXT)
BEGIN
  DECLARE v_Id CHAR(36) DEFAULT UUID();
  INSERT INTO ConfigurationSettings VALUES (v_Id, p_ConfigurationId, p_SettingId, p_Active, p_PermissionFlag, p_Value,
    p_Pattern, p_Replacement);
  SELECT v_Id;
END//
CREATE PROCEDURE sp_ConfigurationSettingUpdate(p_ConfigurationId CHAR(36), p_SettingId CHAR(36), p_Active TINYINT(1),
  p_PermissionFlag VARCHAR(50), p_Value TEXT, p_Pattern TEXT, p_Replacement TEXT)
BEGIN
  UPDATE ConfigurationSettings SET Active = p_Active, PermissionFlag = p_PermissionFlag, Value = p_Value, Pattern = p_Pattern,
    Replacement = p_Replacement
  WHERE ConfigurationId = p_ConfigurationId AND SettingId = p_SettingId;
  SELECT ROW_COUNT();
END//
CREATE PROCEDURE sp_ConfigurationSettingDelete(p_ConfigurationId CHAR(36), p_SettingId CHAR(36))
BEGIN
  DELETE FROM ConfigurationSettings WHERE ConfigurationId = p_ConfigurationId AND SettingId = p_SettingId;
  SELECT ROW_COUNT();
END//
CREATE PROCEDURE sp_ConfigurationSettingSelect(p_ConfigurationId CHAR(36), p_SettingId CHAR(36))
  SELECT * FROM ConfigurationSettings WHERE ConfigurationId = p_ConfigurationId AND SettingId = p_SettingId//
CREATE PROCEDURE sp_ConfigurationSettingSelectAll() SELECT * FROM ConfigurationSettings//
CREATE PROCEDURE sp_ConfigurationSettingSelectByConfiguration(p_ConfigurationId CHAR(36))
  SELECT * FROM ConfigurationSettings WHERE ConfigurationId = p_ConfigurationId//
CREATE PROCEDURE sp_ConfigurationSettingSelectBySetting(p_SettingId CHAR(36))
  SELECT * FROM ConfigurationSettings WHERE SettingId = p_SettingId//

-- Model
CREATE PROCEDURE sp_ModelInsert(p_Name VARCHAR(255), p_ErrorMessage TEXT, p_ConfigurationId CHAR(36))
BEGIN
  DECLARE v_Id CHAR(36) DEFAULT UUID();
  INSERT INTO Models VALUES (v_Id, p_Name, p_ErrorMessage, p_ConfigurationId);
  SELECT v_Id;
END//
CREATE PROCEDURE sp_ModelUpdate(p_ModelId CHAR(36), p_Name VARCHAR(255), p_ErrorMessage TEXT, p_ConfigurationId CHAR(36))
BEGIN
  UPDATE Models SET Name = p_Name, ErrorMessage = p_ErrorMessage, ConfigurationId = p_ConfigurationId WHERE ModelId = p_ModelId;
  SELECT ROW_COUNT();
END//
CREATE PROCEDURE sp_ModelDelete(p_ModelId CHAR(36))
BEGIN DELETE FROM Models WHERE ModelId = p_ModelId; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_ModelSelect(p_ModelId CHAR(36)) SELECT * FROM Models WHERE ModelId = p_ModelId//
CREATE PROCEDURE sp_ModelSelectAll() SELECT * FROM Models ORDER BY Name//
CREATE PROCEDURE sp_ModelSelectByConfiguration(p_ConfigurationId CHAR(36))
  SELECT * FROM Models WHERE ConfigurationId = p_ConfigurationId ORDER BY Name//

-- Firmware
CREATE PROCEDURE sp_FirmwareInsert(p_ModelId CHAR(36), p_ConfigurationId CHAR(36), p_Version VARCHAR(255), p_Description TEXT,
  p_BootLoader VARCHAR(255), p_UpgardeTo CHAR(36), p_SendXML TINYINT(1), p_FileUrl VARCHAR(1000))
BEGIN
  DECLARE v_Id CHAR(36) DEFAULT UUID();
  INSERT INTO Firmwares VALUES (v_Id, p_ModelId, p_ConfigurationId, p_Version, p_Description, p_BootLoader, p_UpgardeTo,
    p_SendXML, p_FileUrl);
  SELECT v_Id;
END//
CREATE PROCEDURE sp_FirmwareUpdate(p_FirmwareId CHAR(36), p_ModelId CHAR(36), p_ConfigurationId CHAR(36), p_Version VARCHAR(255),
  p_Description TEXT, p_BootLoader VARCHAR(255), p_UpgardeTo CHAR(36), p_SendXML TINYINT(1), p_FileUrl VARCHAR(1000))
BEGIN
  UPDATE Firmwares SET ModelId = p_ModelId, ConfigurationId = p_ConfigurationId, Version = p_Version,
    Description = p_Description, BootLoader = p_BootLoader, UpgardeTo = p_UpgardeTo, SendXML = p_SendXML, FileUrl = p_FileUrl
  WHERE FirmwareId = p_FirmwareId;
  SELECT ROW_COUNT();
END//
CREATE PROCEDURE sp_FirmwareDelete(p_FirmwareId CHAR(36))
BEGIN DELETE FROM Firmwares WHERE FirmwareId = p_FirmwareId; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_FirmwareSelect(p_FirmwareId CHAR(36)) SELECT * FROM Firmwares WHERE FirmwareId = p_FirmwareId//
CREATE PROCEDURE sp_FirmwareSelectAll() SELECT * FROM Firmwares ORDER BY Version//
CREATE PROCEDURE sp_FirmwareSelectByConfiguration(p_ConfigurationId CHAR(36))
  SELECT * FROM Firmwares WHERE ConfigurationId = p_ConfigurationId ORDER BY Version//
CREATE PROCEDURE sp_FirmwareSelectByModel(p_ModelId CHAR(36))
  SELECT * FROM Firmwares WHERE ModelId = p_ModelId ORDER BY Version//

-- User
CREATE PROCEDURE sp_UserInsert(p_GroupId CHAR(36), p_UserName VARCHAR(255), p_Password TEXT, p_PasswordUpdate DATETIME,
  p_PasswordUpdateAD DATETIME, p_CreatedDate DATETIME, p_UpdatedDate DATETIME, p_LastAccessDate DATETIME)
BEGIN
  DECLARE v_Id CHAR(36) DEFAULT UUID();
  INSERT INTO Users VALUES (v_Id, p_GroupId, p_UserName, p_Password, p_PasswordUpdate, p_PasswordUpdateAD, p_CreatedDate,
    p_UpdatedDate, p_LastAccessDate);
  SELECT v_Id;
END//
CREATE PROCEDURE sp_UserUpdate(p_UserId CHAR(36), p_GroupId CHAR(36), p_UserName VARCHAR(255), p_Password TEXT,
  p_PasswordUpdate DATETIME, p_PasswordUpdateAD DATETIME, p_CreatedDate DATETIME, p_UpdatedDate DATETIME,
  p_LastAccessDate DATETIME)
BEGIN
  UPDATE Users SET GroupId = p_GroupId, UserName = p_UserName, Password = p_Password, PasswordUpdate = p_PasswordUpdate,
    PasswordUpdateAD = p_PasswordUpdateAD, CreatedDate = p_CreatedDate, UpdatedDate = p_UpdatedDate,
    LastAccessDate = p_LastAccessDate
  WHERE UserId = p_UserId;
  SELECT ROW_COUNT();
END//
CREATE PROCEDURE sp_UserDelete(p_UserId CHAR(36))
BEGIN DELETE FROM Users WHERE UserId = p_UserId; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_UserSelect(p_UserId CHAR(36)) SELECT * FROM Users WHERE UserId = p_UserId//
CREATE PROCEDURE sp_UserSelectAll() SELECT * FROM Users ORDER BY UserName//
CREATE PROCEDURE sp_UserSelectByGroup(p_GroupId CHAR(36)) SELECT * FROM Users WHERE GroupId = p_GroupId ORDER BY UserName//

-- Phone: an unset CreatedDate becomes now (on update the stored one is kept), an unset UpdatedDate now
CREATE PROCEDURE sp_PhoneInsert(p_MacAddress VARCHAR(50), p_UserId CHAR(36), p_ConfigurationId CHAR(36), p_IpAddress VARCHAR(50),
  p_SubnetId CHAR(36), p_SerialNumber VARCHAR(255), p_UserAgent TEXT, p_ModelId CHAR(36), p_Model VARCHAR(255),
  p_FirmwareId CHAR(36), p_Firmware VARCHAR(255), p_BootLoader VARCHAR(255), p_Extension VARCHAR(255),
  p_FirstFailedDate DATETIME, p_RegistrationFailed TINYINT(1), p_ReRegisterCount INT, p_HttpClientPass TEXT,
  p_CreatedDate DATETIME, p_UpdatedDate DATETIME)
BEGIN
  DECLARE v_Id CHAR(36) DEFAULT UUID();
  INSERT INTO Phones VALUES (v_Id, p_MacAddress, p_UserId, p_ConfigurationId, p_IpAddress, p_SubnetId, p_SerialNumber,
    p_UserAgent, p_ModelId, p_Model, p_FirmwareId, p_Firmware, p_BootLoader, p_Extension, p_FirstFailedDate,
    COALESCE(p_RegistrationFailed, 0), COALESCE(p_ReRegisterCount, 0), p_HttpClientPass, COALESCE(p_CreatedDate, NOW()),
    COALESCE(p_UpdatedDate, NOW()));
  SELECT v_Id;
END//
CREATE PROCEDURE sp_PhoneUpdate(p_PhoneId CHAR(36), p_MacAddress VARCHAR(50), p_UserId CHAR(36), p_ConfigurationId CHAR(36),
  p_IpAddress VARCHAR(50), p_SubnetId CHAR(36), p_SerialNumber VARCHAR(255), p_UserAgent TEXT, p_ModelId CHAR(36),
  p_Model VARCHAR(255), p_FirmwareId CHAR(36), p_Firmware VARCHAR(255), p_BootLoader VARCHAR(255), p_Extension VARCHAR(255),
  p_FirstFailedDate DATETIME, p_RegistrationFailed TINYINT(1), p_ReRegisterCount INT, p_HttpClientPass TEXT,
  p_CreatedDate DATETIME, p_UpdatedDate DATETIME)
BEGIN
  UPDATE Phones SET MacAddress = p_MacAddress, UserId = p_UserId, ConfigurationId = p_ConfigurationId,
    IpAddress = p_IpAddress, SubnetId = p_SubnetId, SerialNumber = p_SerialNumber, UserAgent = p_UserAgent,
    ModelId = p_ModelId, Model = p_Model, FirmwareId = p_FirmwareId, Firmware = p_Firmware, BootLoader = p_BootLoader,
    Extension = p_Extension, FirstFailedDate = p_FirstFailedDate, RegistrationFailed = COALESCE(p_RegistrationFailed, 0),
    ReRegisterCount = COALESCE(p_ReRegisterCount, 0), HttpClientPass = p_HttpClientPass,
    CreatedDate = COALESCE(p_CreatedDate, CreatedDate), UpdatedDate = COALESCE(p_UpdatedDate, NOW())
  WHERE PhoneId = p_PhoneId;
  SELECT ROW_COUNT();
END//
CREATE PROCEDURE sp_PhoneDelete(p_PhoneId CHAR(36))
BEGIN DELETE FROM Phones WHERE PhoneId = p_PhoneId; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_PhoneSelect(p_PhoneId CHAR(36)) SELECT * FROM Phones WHERE PhoneId = p_PhoneId//
CREATE PROCEDURE sp_PhoneSelectAll() SELECT * FROM Phones ORDER BY MacAddress//
CREATE PROCEDURE sp_PhoneSelectByConfiguration(p_ConfigurationId CHAR(36))
  SELECT * FROM Phones WHERE ConfigurationId = p_ConfigurationId ORDER BY MacAddress//
CREATE PROCEDURE sp_PhoneSelectByFirmware(p_FirmwareId CHAR(36))
  SELECT * FROM Phones WHERE FirmwareId = p_FirmwareId ORDER BY MacAddress//
CREATE PROCEDURE sp_PhoneSelectByModel(p_ModelId CHAR(36)) SELECT * FROM Phones WHERE ModelId = p_ModelId ORDER BY MacAddress//
CREATE PROCEDURE sp_PhoneSelectBySubnet(p_SubnetId CHAR(36))
  SELECT * FROM Phones WHERE SubnetId = p_SubnetId ORDER BY MacAddress//
CREATE PROCEDURE sp_PhoneSelectByUser(p_UserId CHAR(36)) SELECT * FROM Phones WHERE UserId = p_UserId ORDER BY MacAddress//
CREATE PROCEDURE sp_PhoneSelectByMacAddress(p_MacAddress VARCHAR(50)) SELECT * FROM Phones WHERE MacAddress = p_MacAddress//

-- EventLog: an unset EventDate becomes now
CREATE PROCEDURE sp_EventLogInsert(p_PhoneId CHAR(36), p_UserId CHAR(36), p_MacAddress VARCHAR(50), p_IpAddress VARCHAR(50),
  p_UserAgent TEXT, p_EventSource VARCHAR(255), p_EventMessage TEXT, p_EventType VARCHAR(50), p_EventDate DATETIME)
BEGIN
  DECLARE v_Id CHAR(36) DEFAULT UUID();
  INSERT INTO EventLogs VALUES (v_Id, p_PhoneId, p_UserId, p_MacAddress, p_IpAddress, p_UserAgent, p_EventSource,
    p_EventMessage, p_EventType, COALESCE(p_EventDate, NOW()));
  SELECT v_Id;
END//
CREATE PROCEDURE sp_EventLogUpdate(p_EventLogId CHAR(36), p_PhoneId CHAR(36), p_UserId CHAR(36), p_MacAddress VARCHAR(50),
  p_IpAddress VARCHAR(50), p_UserAgent TEXT, p_EventSource VARCHAR(255), p_EventMessage TEXT, p_EventType VARCHAR(50),
  p_EventDate DATETIME)
BEGIN
  UPDATE EventLogs SET PhoneId = p_PhoneId, UserId = p_UserId, MacAddress = p_MacAddress, IpAddress = p_IpAddress,
    UserAgent = p_UserAgent, EventSource = p_EventSource, EventMessage = p_EventMessage, EventType = p_EventType,
    EventDate = COALESCE(p_EventDate, EventDate)
  WHERE EventLogId = p_EventLogId;
  SELECT ROW_COUNT();
END//
CREATE PROCEDURE sp_EventLogDelete(p_EventLogId CHAR(36))
BEGIN DELETE FROM EventLogs WHERE EventLogId = p_EventLogId; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_EventLogDeleteAll()
BEGIN DELETE FROM EventLogs; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_EventLogSelect(p_EventLogId CHAR(36)) SELECT * FROM EventLogs WHERE EventLogId = p_EventLogId//
CREATE PROCEDURE sp_EventLogSelectAll() SELECT * FROM EventLogs ORDER BY EventDate DESC//
CREATE PROCEDURE sp_EventLogSelectByUser(p_UserId CHAR(36))
  SELECT * FROM EventLogs WHERE UserId = p_UserId ORDER BY EventDate DESC//

-- AppConfig: name/value pairs keyed by Id
CREATE PROCEDURE sp_AppConfigInsert(p_Name VARCHAR(255), p_Value TEXT)
BEGIN
  DECLARE v_Id CHAR(36) DEFAULT UUID();
  INSERT INTO AppConfigs VALUES (v_Id, p_Name, p_Value);
  SELECT v_Id;
END//
CREATE PROCEDURE sp_AppConfigUpdate(p_Id CHAR(36), p_Name VARCHAR(255), p_Value TEXT)
BEGIN UPDATE AppConfigs SET Name = p_Name, Value = p_Value WHERE Id = p_Id; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_AppConfigDelete(p_Id CHAR(36))
BEGIN DELETE FROM AppConfigs WHERE Id = p_Id; SELECT ROW_COUNT(); END//
CREATE PROCEDURE sp_AppConfigSelect(p_Id CHAR(36)) SELECT * FROM AppConfigs WHERE Id = p_Id//
CREATE PROCEDURE sp_AppConfigSelectAll() SELECT * FROM AppConfigs ORDER BY Name//

-- Site navigation: the list screens, then each setting category under the settings screen and each
-- subcategory under its category, both opening eSettings with their own id (parents come first)
CREATE PROCEDURE sp_GetSiteNavigationElements()
  SELECT SiteNavId, Name, ImageUrl, ControlUrl, ParentId, SortOrder FROM (
    SELECT SiteNavId, Name, ImageUrl, ControlUrl, ParentId, SortOrder, 0 AS Level FROM SiteNavs
    UNION ALL
    SELECT c.CategoryId, c.Name, NULL, n.ControlUrl, n.SiteNavId, 0, 1
      FROM Categories c JOIN SiteNavs n ON n.ControlUrl = 'eSettings.ascx' AND n.ParentId IS NULL
    UNION ALL
    SELECT s.SubcategoryId, s.Name, NULL, 'eSettings.ascx', s.CategoryId, 0, 2
      FROM Subcategories s JOIN Categories c ON c.CategoryId = s.CategoryId
  ) t ORDER BY Level, SortOrder, Name//

DELIMITER ;
