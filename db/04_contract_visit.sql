-- 客户签约：DALCustSignContract
CREATE TABLE T_custSignContract (
    RowID int AUTO_INCREMENT PRIMARY KEY,
    CustCode varchar(20),
    ContractVer varchar(100),
    ChildCompanyCode varchar(100),
    IsSign varchar(100),
    PayLimit varchar(100),
    StartDate datetime,
    EndDatge datetime,
    DelayReason varchar(100),
    Remrk varchar(100),
    Operation_Company_Code varchar(100),
    Sys_Company_Code varchar(100),
    RecordDate datetime,
    Recorder varchar(100),
    Modifier varchar(100),
    ModifyDate datetime
);

CREATE VIEW V_CustSignContract AS SELECT s.* FROM T_custSignContract s;

-- 子订公司（营运系统中的我方公司）
CREATE TABLE T_sysUseCompany_Child (
    ChildCompanyCode varchar(20) PRIMARY KEY,
    ChildCompanyName varchar(100)
);

-- 拜访客户：DALVeditionVisitCust、DALVeditionVisitCust_Sum、DALDecisionSaleManVisit
CREATE TABLE T_Vedition_VisitCust (
    RowID int AUTO_INCREMENT PRIMARY KEY,
    SellManID varchar(100),
    Cust_Code varchar(20),
    Chat_Way varchar(100),
    TEL varchar(100),
    Cust_Email varchar(100),
    VisitCourse varchar(100),
    VisitResult varchar(100),
    OperationAttentions varchar(100),
    BalanceAttentions varchar(100),
    AccompanyMan varchar(100),
    VisitMan varchar(100),
    VisitMan_Department varchar(100),
    VisitMan_Headship varchar(100),
    Company_Products_PPT varchar(100),
    Prices_system varchar(100),
    Company_Brochures varchar(100),
    Company_Notebook varchar(100),
    Desk_calendar varchar(100),
    Other varchar(100),
    Cust_Demand varchar(100),
    CustAddress varchar(100),
    VisitWhys varchar(100),
    CustOpinion varchar(100),
    VisitDate datetime,
    Track_Date datetime,
    Track_Way varchar(100),
    Track_Results varchar(100),
    Remark varchar(100),
    Operation_Company_Code varchar(100),
    Sys_Company_Code varchar(100),
    Recorder varchar(100),
    RecordDate datetime,
    Modifier varchar(100),
    ModifyDate datetime,
    CompanyWebsite varchar(100),
    CompanyProfile varchar(100),
    IsSuperaddition varchar(100)
);

CREATE VIEW V_Cust_VisitCust AS SELECT v.* FROM T_Vedition_VisitCust v;

-- 客户贸易情况（表名 T_custExisting 返回）
CREATE VIEW V_Cust_VisitCust_BalanceCust AS SELECT c.* FROM T_custExisting c;

-- 业务员经办的客户
CREATE VIEW V_baseSale_CustManInfo AS
    SELECT b.BusinessUserName, b.Business_Name, b.Business_Type, c.Cust_Code, c.Cust_Name
    FROM T_CustBusinessInfo b JOIN T_custExisting c ON c.Cust_Code = b.Cust_Code;

-- 潜在客户联系人
CREATE VIEW V_Vedition_LatentCustLinkMan AS
    SELECT c.Cust_Name AS cust_name, l.Cust_Code, l.Linkman_Name, l.Linkman_Mobile, l.Link_Phone, l.Link_Email
    FROM T_custExisting_Linkman l JOIN T_custExisting c ON c.Cust_Code = l.Cust_Code;

DELIMITER //

CREATE PROCEDURE P_custSignContract_ADD(IN CustCode varchar(20),
    IN ContractVer varchar(100),
    IN ChildCompanyCode varchar(100),
    IN IsSign varchar(100),
    IN PayLimit varchar(100),
    IN StartDate datetime,
    IN EndDatge datetime,
    IN DelayReason varchar(100),
    IN Remrk varchar(100),
    IN Operation_Company_Code varchar(100),
    IN Sys_Company_Code varchar(100),
    IN RecordDate datetime,
    IN Recorder varchar(100),
    IN Modifier varchar(100),
    IN ModifyDate datetime)
BEGIN
    INSERT INTO T_custSignContract (CustCode, ContractVer, ChildCompanyCode, IsSign, PayLimit, StartDate, EndDatge, DelayReason, Remrk, Operation_Company_Code, Sys_Company_Code, RecordDate, Recorder, Modifier, ModifyDate)
    VALUES (CustCode, ContractVer, ChildCompanyCode, IsSign, PayLimit, StartDate, EndDatge, DelayReason, Remrk, Operation_Company_Code, Sys_Company_Code, RecordDate, Recorder, Modifier, ModifyDate);
END //

CREATE PROCEDURE P_custSignContract_Update(IN RowID int,
    IN CustCode varchar(20),
    IN ContractVer varchar(100),
    IN ChildCompanyCode varchar(100),
    IN IsSign varchar(100),
    IN PayLimit varchar(100),
    IN StartDate datetime,
    IN EndDatge datetime,
    IN DelayReason varchar(100),
    IN Remrk varchar(100),
    IN Operation_Company_Code varchar(100),
    IN Sys_Company_Code varchar(100),
    IN RecordDate datetime,
    IN Recorder varchar(100),
    IN Modifier varchar(100),
    IN ModifyDate datetime)
BEGIN
    UPDATE T_custSignContract t SET
        t.CustCode = CustCode,
        t.ContractVer = ContractVer,
        t.ChildCompanyCode = ChildCompanyCode,
        t.IsSign = IsSign,
        t.PayLimit = PayLimit,
        t.StartDate = StartDate,
        t.EndDatge = EndDatge,
        t.DelayReason = DelayReason,
        t.Remrk = Remrk,
        t.Operation_Company_Code = Operation_Company_Code,
        t.Sys_Company_Code = Sys_Company_Code,
        t.RecordDate = RecordDate,
        t.Recorder = Recorder,
        t.Modifier = Modifier,
        t.ModifyDate = ModifyDate
    WHERE t.RowID = RowID;
END //

CREATE PROCEDURE P_custSignContract_Delete(IN RowID int)
BEGIN
    DELETE t FROM T_custSignContract t WHERE t.RowID = RowID;
END //

CREATE PROCEDURE P_Vedition_VisitCust_ADD(IN SellManID varchar(100),
    IN Cust_Code varchar(20),
    IN Chat_Way varchar(100),
    IN TEL varchar(100),
    IN Cust_Email varchar(100),
    IN VisitCourse varchar(100),
    IN VisitResult varchar(100),
    IN OperationAttentions varchar(100),
    IN BalanceAttentions varchar(100),
    IN AccompanyMan varchar(100),
    IN VisitMan varchar(100),
    IN VisitMan_Department varchar(100),
    IN VisitMan_Headship varchar(100),
    IN Company_Products_PPT varchar(100),
    IN Prices_system varchar(100),
    IN Company_Brochures varchar(100),
    IN Company_Notebook varchar(100),
    IN Desk_calendar varchar(100),
    IN Other varchar(100),
    IN Cust_Demand varchar(100),
    IN CustAddress varchar(100),
    IN VisitWhys varchar(100),
    IN CustOpinion varchar(100),
    IN VisitDate datetime,
    IN Track_Date datetime,
    IN Track_Way varchar(100),
    IN Track_Results varchar(100),
    IN Remark varchar(100),
    IN Operation_Company_Code varchar(100),
    IN Sys_Company_Code varchar(100),
    IN Recorder varchar(100),
    IN RecordDate datetime,
    IN Modifier varchar(100),
    IN ModifyDate datetime,
    IN CompanyWebsite varchar(100),
    IN CompanyProfile varchar(100),
    IN IsSuperaddition varchar(100))
BEGIN
    INSERT INTO T_Vedition_VisitCust (SellManID, Cust_Code, Chat_Way, TEL, Cust_Email, VisitCourse, VisitResult, OperationAttentions, BalanceAttentions, AccompanyMan, VisitMan, VisitMan_Department, VisitMan_Headship, Company_Products_PPT, Prices_system, Company_Brochures, Company_Notebook, Desk_calendar, Other, Cust_Demand, CustAddress, VisitWhys, CustOpinion, VisitDate, Track_Date, Track_Way, Track_Results, Remark, Operation_Company_Code, Sys_Company_Code, Recorder, RecordDate, Modifier, ModifyDate, CompanyWebsite, CompanyProfile, IsSuperaddition)
    VALUES (SellManID, Cust_Code, Chat_Way, TEL, Cust_Email, VisitCourse, VisitResult, OperationAttentions, BalanceAttentions, AccompanyMan, VisitMan, VisitMan_Department, VisitMan_Headship, Company_Products_PPT, Prices_system, Company_Brochures, Company_Notebook, Desk_calendar, Other, Cust_Demand, CustAddress, VisitWhys, CustOpinion, VisitDate, Track_Date, Track_Way, Track_Results, Remark, Operation_Company_Code, Sys_Company_Code, Recorder, RecordDate, Modifier, ModifyDate, CompanyWebsite, CompanyProfile, IsSuperaddition);
END //

CREATE PROCEDURE P_Vedition_VisitCust_Update(IN RowID int,
    IN SellManID varchar(100),
    IN Cust_Code varchar(20),
    IN Chat_Way varchar(100),
    IN TEL varchar(100),
    IN Cust_Email varchar(100),
    IN VisitCourse varchar(100),
    IN VisitResult varchar(100),
    IN OperationAttentions varchar(100),
    IN BalanceAttentions varchar(100),
    IN AccompanyMan varchar(100),
    IN VisitMan varchar(100),
    IN VisitMan_Department varchar(100),
    IN VisitMan_Headship varchar(100),
    IN Company_Products_PPT varchar(100),
    IN Prices_system varchar(100),
    IN Company_Brochures varchar(100),
    IN Company_Notebook varchar(100),
    IN Desk_calendar varchar(100),
    IN Other varchar(100),
    IN Cust_Demand varchar(100),
    IN CustAddress varchar(100),
    IN VisitWhys varchar(100),
    IN CustOpinion varchar(100),
    IN VisitDate datetime,
    IN Track_Date datetime,
    IN Track_Way varchar(100),
    IN Track_Results varchar(100),
    IN Remark varchar(100),
    IN Operation_Company_Code varchar(100),
    IN Sys_Company_Code varchar(100),
    IN Recorder varchar(100),
    IN RecordDate datetime,
    IN Modifier varchar(100),
    IN ModifyDate datetime,
    IN CompanyWebsite varchar(100),
    IN CompanyProfile varchar(100),
    IN IsSuperaddition varchar(100))
BEGIN
    UPDATE T_Vedition_VisitCust t SET
        t.SellManID = SellManID,
        t.Cust_Code = Cust_Code,
        t.Chat_Way = Chat_Way,
        t.TEL = TEL,
        t.Cust_Email = Cust_Email,
        t.VisitCourse = VisitCourse,
        t.VisitResult = VisitResult,
        t.OperationAttentions = OperationAttentions,
        t.BalanceAttentions = BalanceAttentions,
        t.AccompanyMan = AccompanyMan,
        t.VisitMan = VisitMan,
        t.VisitMan_Department = VisitMan_Department,
        t.VisitMan_Headship = VisitMan_Headship,
        t.Company_Products_PPT = Company_Products_PPT,
        t.Prices_system = Prices_system,
        t.Company_Brochures = Company_Brochures,
        t.Company_Notebook = Company_Notebook,
        t.Desk_calendar = Desk_calendar,
        t.Other = Other,
        t.Cust_Demand = Cust_Demand,
        t.CustAddress = CustAddress,
        t.VisitWhys = VisitWhys,
        t.CustOpinion = CustOpinion,
        t.VisitDate = VisitDate,
        t.Track_Date = Track_Date,
        t.Track_Way = Track_Way,
        t.Track_Results = Track_Results,
        t.Remark = Remark,
        t.Operation_Company_Code = Operation_Company_Code,
        t.Sys_Company_Code = Sys_Company_Code,
        t.Recorder = Recorder,
        t.RecordDate = RecordDate,
        t.Modifier = Modifier,
        t.ModifyDate = ModifyDate,
        t.CompanyWebsite = CompanyWebsite,
        t.CompanyProfile = CompanyProfile,
        t.IsSuperaddition = IsSuperaddition
    WHERE t.RowID = RowID;
END //

CREATE PROCEDURE P_Vedition_VisitCust_Delete(IN RowID int)
BEGIN
    DELETE t FROM T_Vedition_VisitCust t WHERE t.RowID = RowID;
END //

-- 业务员拜访统计：Date 所在月份每个业务员的拜访次数（T_SaleManVisit_Main），及其拜访明细（T_SaleManVisit_Details）
CREATE PROCEDURE P_Stat_SaleManVisit(IN Date datetime)
BEGIN
    SELECT v.SellManID, COUNT(*) AS VisitCount
    FROM T_Vedition_VisitCust v
    WHERE v.VisitDate >= DATE_FORMAT(Date, '%Y-%m-01') AND v.VisitDate < DATE_FORMAT(Date, '%Y-%m-01') + INTERVAL 1 MONTH
    GROUP BY v.SellManID ORDER BY v.SellManID;
    SELECT v.SellManID, v.Cust_Code, v.VisitDate, v.VisitMan, v.VisitCourse, v.VisitResult
    FROM T_Vedition_VisitCust v
    WHERE v.VisitDate >= DATE_FORMAT(Date, '%Y-%m-01') AND v.VisitDate < DATE_FORMAT(Date, '%Y-%m-01') + INTERVAL 1 MONTH
    ORDER BY v.SellManID, v.VisitDate;
END //

DELIMITER ;
