-- 用户与销售员、业务员关系：DALSalesUserRelation、DALDecisionAccountsSum.SelectEmployeeName
CREATE TABLE T_sysUserManage (
    User_Name varchar(50) PRIMARY KEY,
    Employee_Name varchar(50),
    IsSalesMan varchar(1),
    OperationArea varchar(50)
);

CREATE TABLE T_sysUserRelation (
    RowID int AUTO_INCREMENT PRIMARY KEY,
    SalesMan_User_Name varchar(50),
    BusinessMan_User_Name varchar(50)
);

CREATE VIEW V_sysUserManage AS SELECT u.* FROM T_sysUserManage u;

CREATE VIEW V_sysUserRelation_New AS
    SELECT r.RowID, r.SalesMan_User_Name, s.Employee_Name AS SalesMan_Name, r.BusinessMan_User_Name, b.Employee_Name AS BusinessMan_Name
    FROM T_sysUserRelation r
    LEFT JOIN T_sysUserManage s ON s.User_Name = r.SalesMan_User_Name
    LEFT JOIN T_sysUserManage b ON b.User_Name = r.BusinessMan_User_Name;

-- 应收账款跟踪：DALDecisionAccountsSum.SelectBalanceReceivableFollowInfo。TheirRange 格式 yyyy-MM；
-- RMB_Fee 和 RMB_Balance 是空的文本列，由程序换算成人民币，或写入“未找到汇率”。
CREATE TABLE T_BalanceReceivable (
    RowID int AUTO_INCREMENT PRIMARY KEY,
    Cust_Code varchar(20),
    Currency_Type_Name varchar(20),
    TheirRange varchar(7),
    AmountReceivable decimal(18,2),
    ReceivedMoney decimal(18,2)
);

CREATE VIEW V_BalanceReceivableFollowInfo AS
    SELECT r.*, CAST(NULL AS CHAR(50)) AS RMB_Fee, CAST(NULL AS CHAR(50)) AS RMB_Balance
    FROM T_BalanceReceivable r;

-- 汇率：Rate_Date 格式 yyyy-MM
CREATE TABLE T_baseBalanceExchange_Rate (
    RowID int AUTO_INCREMENT PRIMARY KEY,
    Contract_Currency varchar(20),
    Balance_Currency varchar(20),
    Exchange_Rate decimal(18,6),
    Rate_Date varchar(7)
);

-- 业务类型
CREATE TABLE T_baseBalanceSevice_Type (
    Sevice_Type_Code varchar(20) PRIMARY KEY,
    Sevice_Type_Name varchar(50)
);

-- 基础数据：BLaTentCustManager.SelectAreaName
CREATE TABLE T_baseAttem_Area (
    Area_Code varchar(20) PRIMARY KEY,
    Area_Name varchar(50),
    Area_Type varchar(20)
);

CREATE TABLE T_transCompany_Info (
    Company_Code varchar(20) PRIMARY KEY,
    Company_Name varchar(100),
    System_State varchar(1)
);

CREATE TABLE T_baseTrans_Type (
    Trans_Type_Code varchar(20) PRIMARY KEY,
    Trans_Type_Name varchar(50)
);

CREATE TABLE T_baseTrans_VehicleKind (
    Kind_Code varchar(20) PRIMARY KEY,
    Kind_Name varchar(50)
);

CREATE TABLE T_transVehicle_Info (
    Vehicle_No varchar(20) PRIMARY KEY,
    Company_Code varchar(20),
    SystemState varchar(1)
);

-- 货量：DALCargoVolumeAnaly
CREATE TABLE T_CargoVolume (
    RowID int AUTO_INCREMENT PRIMARY KEY,
    BlanceCustCode varchar(10),
    Cargo_Date datetime,
    Cargo_Weight decimal(18,2),
    Cargo_Volume decimal(18,2)
);

DELIMITER //

-- 结算客户在 StartDate 到 EndDate 期间的货量
CREATE PROCEDURE P_CargoVolumeAnaly(IN StartDate datetime, IN EndDate datetime, IN BlanceCustCode varchar(10))
BEGIN
    SELECT c.BlanceCustCode, COUNT(*) AS Cargo_Count, SUM(c.Cargo_Weight) AS Cargo_Weight, SUM(c.Cargo_Volume) AS Cargo_Volume
    FROM T_CargoVolume c
    WHERE c.BlanceCustCode = BlanceCustCode AND c.Cargo_Date >= StartDate AND c.Cargo_Date <= EndDate
    GROUP BY c.BlanceCustCode;
END //

DELIMITER ;
