-- Database of the site, loaded by start.sh as MariaDB's root
CREATE DATABASE IF NOT EXISTS webadmin;
USE webadmin;

-- Depository's pledge responses, one row per order and ISIN
CREATE TABLE IF NOT EXISTS PledgeNSDLResponse (
    sBrokerOrderNo VARCHAR(50) NOT NULL,
    sISIN VARCHAR(12) NOT NULL,
    sStatus VARCHAR(20) NOT NULL,
    sISINPSNStatus VARCHAR(10) NOT NULL,
    sISINPledgeErrorCd VARCHAR(10) NULL,
    PRIMARY KEY (sBrokerOrderNo, sISIN)
);

-- Pledge error codes and their descriptions
CREATE TABLE IF NOT EXISTS PledgeErrorCodes (
    sErrorCode VARCHAR(10) NOT NULL PRIMARY KEY,
    sErrorDesc VARCHAR(255) NOT NULL
);

CREATE OR REPLACE PROCEDURE stp_GetPledgeNSDLResponse(IN p_BrokerOrderNo VARCHAR(50))
    SELECT * FROM PledgeNSDLResponse WHERE sBrokerOrderNo = p_BrokerOrderNo ORDER BY sISIN;

CREATE OR REPLACE PROCEDURE stp_GetPledgeErrorCodes()
    SELECT sErrorCode, sErrorDesc FROM PledgeErrorCodes;

CREATE USER IF NOT EXISTS 'webadmin'@'localhost' IDENTIFIED BY 'webadmin';
GRANT ALL ON webadmin.* TO 'webadmin'@'localhost';
