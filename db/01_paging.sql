-- 分页存储过程（MariaDB）。表名、字段、条件和排序是调用者的SQL，页大小和起始行作为参数绑定。
DELIMITER //

-- DataAccessBase.SelectPagination：一页数据。strWhere 以 AND 开头；OrderType 0 升序，非0 降序；
-- SelectType 0 查询记录（DAL 只用 0）。
CREATE PROCEDURE P_SelectPagination(IN TableName varchar(255), IN PageSize int, IN PageIndex int, IN OrderType int,
    IN OrderField varchar(255), IN SelectField varchar(2000), IN strWhere text, IN SelectType int)
BEGIN
    SET @page_sql = CONCAT('SELECT ', IFNULL(NULLIF(SelectField, ''), '*'), ' FROM ', TableName, ' WHERE 1=1 ', IFNULL(strWhere, ''),
        IF(IFNULL(OrderField, '') = '', '', CONCAT(' ORDER BY ', OrderField, IF(OrderType = 0, ' ASC', ' DESC'))),
        ' LIMIT ? OFFSET ?');
    SET @page_size = PageSize, @page_offset = GREATEST(PageIndex - 1, 0) * PageSize;
    PREPARE page_statement FROM @page_sql;
    EXECUTE page_statement USING @page_size, @page_offset;
    DEALLOCATE PREPARE page_statement;
END //

-- CommonClass.Pagedivide：一页数据，并返回总页数 pagenum 和总记录数 totalnum。sqlwhere 是不带 WHERE 的条件。
CREATE PROCEDURE p_pagee(OUT pagenum int, OUT totalnum int, IN PageNo int, IN pageSize int, IN TableName varchar(255),
    IN sqlwhere text, IN OrderColumns varchar(255))
BEGIN
    SET @page_where = IF(IFNULL(sqlwhere, '') = '', '', CONCAT(' WHERE ', sqlwhere));
    SET @page_sql = CONCAT('SELECT COUNT(*) INTO @page_total FROM ', TableName, @page_where);
    PREPARE page_statement FROM @page_sql;
    EXECUTE page_statement;
    SET totalnum = @page_total, pagenum = CEILING(@page_total / pageSize);
    SET @page_sql = CONCAT('SELECT * FROM ', TableName, @page_where,
        IF(IFNULL(OrderColumns, '') = '', '', CONCAT(' ORDER BY ', OrderColumns)), ' LIMIT ? OFFSET ?');
    SET @page_size = pageSize, @page_offset = GREATEST(PageNo - 1, 0) * pageSize;
    PREPARE page_statement FROM @page_sql;
    EXECUTE page_statement USING @page_size, @page_offset;
    DEALLOCATE PREPARE page_statement;
END //

DELIMITER ;
