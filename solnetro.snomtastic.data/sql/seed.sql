-- Rows no screen creates: the admin tree's list screens (ImageUrl is a file under ~/images/icons/,
-- ControlUrl a file under ~/editcontrols/), a setting category with a subcategory, the default
-- configuration and every AppConfig key the code reads. http_pass and adPassword hold encrypted
-- text, so they start empty and are written through the application's own encryption.

INSERT INTO SiteNavs (SiteNavId, Name, ImageUrl, ControlUrl, ParentId, SortOrder) VALUES
  (UUID(), 'Phones', 'phone.gif', 'ePhones.ascx', NULL, 1),
  (UUID(), 'Users', 'user.png', 'eUsers.ascx', NULL, 2),
  (UUID(), 'Groups', 'group.png', 'eGroups.ascx', NULL, 3),
  (UUID(), 'Subnets', 'subnet.png', 'eSubnets.ascx', NULL, 4),
  (UUID(), 'Models', 'model.png', 'eModels.ascx', NULL, 5),
  (UUID(), 'Firmware', 'firmware.png', 'eFirmwares.ascx', NULL, 6),
  (UUID(), 'Configurations', 'configsetting.png', 'eConfigurations.ascx', NULL, 7),
  (UUID(), 'Settings', 'settings.png', 'eSettings.ascx', NULL, 8),
  (UUID(), 'Event Log', 'eventlog.png', 'eEventLog.ascx', NULL, 9);

SET @category = UUID();
INSERT INTO Categories VALUES (@category, 'Identity');
INSERT INTO Subcategories VALUES (UUID(), @category, 'Line');

INSERT INTO Configurations VALUES (UUID(), 'Default', 'Settings every phone gets', 1);

INSERT INTO AppConfigs (Id, Name, Value) VALUES
  (UUID(), 'siteRoot', 'http://127.0.0.1:8080/'),
  (UUID(), 'failModeDelay', '60'),
  (UUID(), 'enableErrorMode', 'True'),
  (UUID(), 'MaxRegAttempts', '5'),
  (UUID(), 'RebootDelay', '300'),
  (UUID(), 'http_user', 'admin'),
  (UUID(), 'http_pass', ''),
  (UUID(), 'adRoot', 'LDAP://127.0.0.1/DC=example,DC=test'),
  (UUID(), 'adLogin', 'Administrator@example.test'),
  (UUID(), 'adPassword', ''),
  (UUID(), 'adFilter', '(&(objectClass=user)(objectCategory=person))'),
  (UUID(), 'logHours', '24'),
  (UUID(), 'Domain', 'example.test'),
  (UUID(), 'OcsServer', '127.0.0.1'),
  (UUID(), 'Transport', 'TCP');
