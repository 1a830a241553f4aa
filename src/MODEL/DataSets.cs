/*
 * Named DataSet subclasses, one per kind of data. Four of them create one empty table in their
 * constructor, named after a table or view, and three of those four expose it through a property
 * of the same name. The others add nothing to DataSet and start with no tables.
 */
using System.Data;

namespace MODEL
{
    /// <summary>
    /// 基础数据（地区、托运公司、运输方式、运输工具、车牌号）
    /// </summary>
    public class DataSeBaseAttem_Area : DataSet
    {
    }

    /// <summary>
    /// 货量分析
    /// </summary>
    public class DataSetCargoVolumeAnaly : DataSet
    {
        public DataSetCargoVolumeAnaly()
        {
            // Tables.Add(name) creates a table with no columns, so its columns come from whatever
            // fills it later. This class has no property for the table, so callers reach it
            // through Tables["CargoVolumeAnaly"].
            Tables.Add("CargoVolumeAnaly");
        }
    }

    /// <summary>
    /// 客户签约信息
    /// </summary>
    public class DataSetCustSignContract : DataSet
    {
        public DataSetCustSignContract()
        {
            Tables.Add("V_CustSignContract");
        }

        public DataTable V_CustSignContract
        {
            // The table is looked up by name on each call, and the result is null once the table
            // has been removed or renamed, because the DataTableCollection indexer gives null for
            // an unknown name.
            get { return Tables["V_CustSignContract"]; }
        }
    }

    /// <summary>
    /// 子订公司
    /// </summary>
    public class DataSetUseCompanyChild : DataSet
    {
        public DataSetUseCompanyChild()
        {
            Tables.Add("T_sysUseCompany_Child");
        }

        public DataTable T_sysUseCompany_Child
        {
            get { return Tables["T_sysUseCompany_Child"]; }
        }
    }

    /// <summary>
    /// 现有客户
    /// </summary>
    public class DataSetCustExisting : DataSet
    {
    }

    /// <summary>
    /// 业务类型
    /// </summary>
    public class DataSetBaseBalanceSeviceType : DataSet
    {
    }

    /// <summary>
    /// 员工
    /// </summary>
    public class DataSetSaleEmployee : DataSet
    {
    }

    /// <summary>
    /// 潜在客户销售负责人
    /// </summary>
    public class DataSetVeditionLatentBusinessMan : DataSet
    {
    }
}

namespace SoftSales.MODEL
{
    /// <summary>
    /// 拜访客户
    /// </summary>
    public class DataSetCustVisitCust : DataSet
    {
        public DataSetCustVisitCust()
        {
            Tables.Add("V_Cust_VisitCust");
        }

        public DataTable V_Cust_VisitCust
        {
            get { return Tables["V_Cust_VisitCust"]; }
        }
    }

    /// <summary>
    /// 业务员所属客户
    /// </summary>
    public class DataSetBaseSaleManLevel : DataSet
    {
    }
}
