-- 运价参考：DALSalesPriceRefer
CREATE TABLE Pricing_Reference (
    RowID int AUTO_INCREMENT PRIMARY KEY,
    OrigCityCode varchar(100),
    OrigCity varchar(100),
    DestCityCode varchar(100),
    DestCity varchar(100),
    Mileage int,
    Limitation int,
    limitation_Highspeed int,
    `5T` decimal(18,4),
    `8T` decimal(18,4),
    `10T` decimal(18,4),
    `40HQ` decimal(18,4),
    `53HQ` decimal(18,4),
    Highspeed_Ton decimal(18,4),
    Highspeed_HQ decimal(18,4),
    Oil_L decimal(18,4),
    Oil_Ton decimal(18,4),
    Oil_HQ decimal(18,4),
    Remark varchar(100)
);

-- 香港报价参考：DALSalesPriceReferHK
CREATE TABLE Pricing_ReferenceHK (
    RowID int AUTO_INCREMENT PRIMARY KEY,
    OrigArea varchar(100),
    DestArea varchar(100),
    Town varchar(100),
    `3T` decimal(18,4),
    `5T` decimal(18,4),
    `8T` decimal(18,4),
    `10T` decimal(18,4),
    `12T` decimal(18,4),
    `40HQ` decimal(18,4),
    `20GP` decimal(18,4),
    `40GP` decimal(18,4),
    `45GP` decimal(18,4),
    Remark varchar(100)
);

-- 销售部门年度计划：DALSalesYearPlan，按地区代码和年度
CREATE TABLE T_Sales_YearPlan (
    SALES_AREA_CODE varchar(20),
    SALES_PLAN_YEAR varchar(4),
    SALES_AREA_NAME varchar(100),
    SALES_PLAN_MON_1 varchar(100),
    SALES_PLAN_MON_2 varchar(100),
    SALES_PLAN_MON_3 varchar(100),
    SALES_PLAN_MON_4 varchar(100),
    SALES_PLAN_MON_5 varchar(100),
    SALES_PLAN_MON_6 varchar(100),
    SALES_PLAN_MON_7 varchar(100),
    SALES_PLAN_MON_8 varchar(100),
    SALES_PLAN_MON_9 varchar(100),
    SALES_PLAN_MON_10 varchar(100),
    SALES_PLAN_MON_11 varchar(100),
    SALES_PLAN_MON_12 varchar(100),
    PRIMARY KEY (SALES_AREA_CODE, SALES_PLAN_YEAR)
);

DELIMITER //

CREATE PROCEDURE P_SalesPriceRefer_ADD(IN OrigCityCode varchar(100),
    IN OrigCity varchar(100),
    IN DestCityCode varchar(100),
    IN DestCity varchar(100),
    IN Mileage int,
    IN Limitation int,
    IN limitation_Highspeed int,
    IN `5T` decimal(18,4),
    IN `8T` decimal(18,4),
    IN `10T` decimal(18,4),
    IN `40HQ` decimal(18,4),
    IN `53HQ` decimal(18,4),
    IN Highspeed_Ton decimal(18,4),
    IN Highspeed_HQ decimal(18,4),
    IN Oil_L decimal(18,4),
    IN Oil_Ton decimal(18,4),
    IN Oil_HQ decimal(18,4),
    IN Remark varchar(100))
BEGIN
    INSERT INTO Pricing_Reference (OrigCityCode, OrigCity, DestCityCode, DestCity, Mileage, Limitation, limitation_Highspeed, `5T`, `8T`, `10T`, `40HQ`, `53HQ`, Highspeed_Ton, Highspeed_HQ, Oil_L, Oil_Ton, Oil_HQ, Remark)
    VALUES (OrigCityCode, OrigCity, DestCityCode, DestCity, Mileage, Limitation, limitation_Highspeed, `5T`, `8T`, `10T`, `40HQ`, `53HQ`, Highspeed_Ton, Highspeed_HQ, Oil_L, Oil_Ton, Oil_HQ, Remark);
END //

CREATE PROCEDURE P_SalesPriceRefer_Update(IN RowID int,
    IN OrigCityCode varchar(100),
    IN OrigCity varchar(100),
    IN DestCityCode varchar(100),
    IN DestCity varchar(100),
    IN Mileage int,
    IN Limitation int,
    IN limitation_Highspeed int,
    IN `5T` decimal(18,4),
    IN `8T` decimal(18,4),
    IN `10T` decimal(18,4),
    IN `40HQ` decimal(18,4),
    IN `53HQ` decimal(18,4),
    IN Highspeed_Ton decimal(18,4),
    IN Highspeed_HQ decimal(18,4),
    IN Oil_L decimal(18,4),
    IN Oil_Ton decimal(18,4),
    IN Oil_HQ decimal(18,4),
    IN Remark varchar(100))
BEGIN
    UPDATE Pricing_Reference t SET
        t.OrigCityCode = OrigCityCode,
        t.OrigCity = OrigCity,
        t.DestCityCode = DestCityCode,
        t.DestCity = DestCity,
        t.Mileage = Mileage,
        t.Limitation = Limitation,
        t.limitation_Highspeed = limitation_Highspeed,
        t.`5T` = `5T`,
        t.`8T` = `8T`,
        t.`10T` = `10T`,
        t.`40HQ` = `40HQ`,
        t.`53HQ` = `53HQ`,
        t.Highspeed_Ton = Highspeed_Ton,
        t.Highspeed_HQ = Highspeed_HQ,
        t.Oil_L = Oil_L,
        t.Oil_Ton = Oil_Ton,
        t.Oil_HQ = Oil_HQ,
        t.Remark = Remark
    WHERE t.RowID = RowID;
END //

CREATE PROCEDURE P_SalesPriceRefer_Delete(IN RowID int)
BEGIN
    DELETE t FROM Pricing_Reference t WHERE t.RowID = RowID;
END //

CREATE PROCEDURE P_SalesPriceRefer_HK_ADD(IN OrigArea varchar(100),
    IN DestArea varchar(100),
    IN Town varchar(100),
    IN `3T` decimal(18,4),
    IN `5T` decimal(18,4),
    IN `8T` decimal(18,4),
    IN `10T` decimal(18,4),
    IN `12T` decimal(18,4),
    IN `40HQ` decimal(18,4),
    IN `20GP` decimal(18,4),
    IN `40GP` decimal(18,4),
    IN `45GP` decimal(18,4),
    IN Remark varchar(100))
BEGIN
    INSERT INTO Pricing_ReferenceHK (OrigArea, DestArea, Town, `3T`, `5T`, `8T`, `10T`, `12T`, `40HQ`, `20GP`, `40GP`, `45GP`, Remark)
    VALUES (OrigArea, DestArea, Town, `3T`, `5T`, `8T`, `10T`, `12T`, `40HQ`, `20GP`, `40GP`, `45GP`, Remark);
END //

CREATE PROCEDURE P_SalesPriceRefer_HK_Update(IN RowID int,
    IN OrigArea varchar(100),
    IN DestArea varchar(100),
    IN Town varchar(100),
    IN `3T` decimal(18,4),
    IN `5T` decimal(18,4),
    IN `8T` decimal(18,4),
    IN `10T` decimal(18,4),
    IN `12T` decimal(18,4),
    IN `40HQ` decimal(18,4),
    IN `20GP` decimal(18,4),
    IN `40GP` decimal(18,4),
    IN `45GP` decimal(18,4),
    IN Remark varchar(100))
BEGIN
    UPDATE Pricing_ReferenceHK t SET
        t.OrigArea = OrigArea,
        t.DestArea = DestArea,
        t.Town = Town,
        t.`3T` = `3T`,
        t.`5T` = `5T`,
        t.`8T` = `8T`,
        t.`10T` = `10T`,
        t.`12T` = `12T`,
        t.`40HQ` = `40HQ`,
        t.`20GP` = `20GP`,
        t.`40GP` = `40GP`,
        t.`45GP` = `45GP`,
        t.Remark = Remark
    WHERE t.RowID = RowID;
END //

CREATE PROCEDURE P_SalesPriceRefer_HK_Delete(IN RowID int)
BEGIN
    DELETE t FROM Pricing_ReferenceHK t WHERE t.RowID = RowID;
END //

CREATE PROCEDURE P_T_Sales_YearPlan_ADD(IN SALES_AREA_CODE varchar(20),
    IN SALES_PLAN_YEAR varchar(4),
    IN SALES_AREA_NAME varchar(100),
    IN SALES_PLAN_MON_1 varchar(100),
    IN SALES_PLAN_MON_2 varchar(100),
    IN SALES_PLAN_MON_3 varchar(100),
    IN SALES_PLAN_MON_4 varchar(100),
    IN SALES_PLAN_MON_5 varchar(100),
    IN SALES_PLAN_MON_6 varchar(100),
    IN SALES_PLAN_MON_7 varchar(100),
    IN SALES_PLAN_MON_8 varchar(100),
    IN SALES_PLAN_MON_9 varchar(100),
    IN SALES_PLAN_MON_10 varchar(100),
    IN SALES_PLAN_MON_11 varchar(100),
    IN SALES_PLAN_MON_12 varchar(100))
BEGIN
    INSERT INTO T_Sales_YearPlan (SALES_AREA_CODE, SALES_PLAN_YEAR, SALES_AREA_NAME, SALES_PLAN_MON_1, SALES_PLAN_MON_2, SALES_PLAN_MON_3, SALES_PLAN_MON_4, SALES_PLAN_MON_5, SALES_PLAN_MON_6, SALES_PLAN_MON_7, SALES_PLAN_MON_8, SALES_PLAN_MON_9, SALES_PLAN_MON_10, SALES_PLAN_MON_11, SALES_PLAN_MON_12)
    VALUES (SALES_AREA_CODE, SALES_PLAN_YEAR, SALES_AREA_NAME, SALES_PLAN_MON_1, SALES_PLAN_MON_2, SALES_PLAN_MON_3, SALES_PLAN_MON_4, SALES_PLAN_MON_5, SALES_PLAN_MON_6, SALES_PLAN_MON_7, SALES_PLAN_MON_8, SALES_PLAN_MON_9, SALES_PLAN_MON_10, SALES_PLAN_MON_11, SALES_PLAN_MON_12);
END //

CREATE PROCEDURE P_T_Sales_YearPlan_UPDATE(IN SALES_AREA_CODE varchar(20),
    IN SALES_PLAN_YEAR varchar(4),
    IN SALES_AREA_NAME varchar(100),
    IN SALES_PLAN_MON_1 varchar(100),
    IN SALES_PLAN_MON_2 varchar(100),
    IN SALES_PLAN_MON_3 varchar(100),
    IN SALES_PLAN_MON_4 varchar(100),
    IN SALES_PLAN_MON_5 varchar(100),
    IN SALES_PLAN_MON_6 varchar(100),
    IN SALES_PLAN_MON_7 varchar(100),
    IN SALES_PLAN_MON_8 varchar(100),
    IN SALES_PLAN_MON_9 varchar(100),
    IN SALES_PLAN_MON_10 varchar(100),
    IN SALES_PLAN_MON_11 varchar(100),
    IN SALES_PLAN_MON_12 varchar(100))
BEGIN
    UPDATE T_Sales_YearPlan t SET
        t.SALES_AREA_NAME = SALES_AREA_NAME,
        t.SALES_PLAN_MON_1 = SALES_PLAN_MON_1,
        t.SALES_PLAN_MON_2 = SALES_PLAN_MON_2,
        t.SALES_PLAN_MON_3 = SALES_PLAN_MON_3,
        t.SALES_PLAN_MON_4 = SALES_PLAN_MON_4,
        t.SALES_PLAN_MON_5 = SALES_PLAN_MON_5,
        t.SALES_PLAN_MON_6 = SALES_PLAN_MON_6,
        t.SALES_PLAN_MON_7 = SALES_PLAN_MON_7,
        t.SALES_PLAN_MON_8 = SALES_PLAN_MON_8,
        t.SALES_PLAN_MON_9 = SALES_PLAN_MON_9,
        t.SALES_PLAN_MON_10 = SALES_PLAN_MON_10,
        t.SALES_PLAN_MON_11 = SALES_PLAN_MON_11,
        t.SALES_PLAN_MON_12 = SALES_PLAN_MON_12
    WHERE t.SALES_AREA_CODE = SALES_AREA_CODE AND t.SALES_PLAN_YEAR = SALES_PLAN_YEAR;
END //

CREATE PROCEDURE P_T_Sales_YearPlan_DELETE(IN SALES_AREA_CODE varchar(20),
    IN SALES_PLAN_YEAR varchar(4),
    IN SALES_AREA_NAME varchar(100))
BEGIN
    DELETE t FROM T_Sales_YearPlan t WHERE t.SALES_AREA_CODE = SALES_AREA_CODE AND t.SALES_PLAN_YEAR = SALES_PLAN_YEAR;
END //

DELIMITER ;
