-- 操作日志
CREATE TABLE T_sysOperateLog (
    RowID int AUTO_INCREMENT PRIMARY KEY,
    Log_Content text,
    Operate_User varchar(50),
    Operate_Date datetime,
    Operation_Company_Code varchar(20),
    Sys_Company_Code varchar(20)
);

DELIMITER //

-- LogWriter.OprationLogWrite
CREATE PROCEDURE P_sysOperateLog_ADD(IN Log_Content text, IN Operate_User varchar(50), IN Operate_Date datetime,
    IN Operation_Company_Code varchar(20), IN Sys_Company_Code varchar(20))
BEGIN
    INSERT INTO T_sysOperateLog (Log_Content, Operate_User, Operate_Date, Operation_Company_Code, Sys_Company_Code)
    VALUES (Log_Content, Operate_User, Operate_Date, Operation_Company_Code, Sys_Company_Code);
END //

-- LogWriter.Write（调用者用 new LogWriter(db, "P_sysOperateLog_Write") 指定）
CREATE PROCEDURE P_sysOperateLog_Write(IN Log_Content text, IN Operate_User varchar(50), IN Operate_Date datetime,
    IN OperationCompanyCode varchar(20), IN SysCompanyCode varchar(20))
BEGIN
    INSERT INTO T_sysOperateLog (Log_Content, Operate_User, Operate_Date, Operation_Company_Code, Sys_Company_Code)
    VALUES (Log_Content, Operate_User, Operate_Date, OperationCompanyCode, SysCompanyCode);
END //

DELIMITER ;
