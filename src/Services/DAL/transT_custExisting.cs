/*
 * Passes the T_custExisting table of a DataSet to DALT_custExisting.UpdateT_custExisting,
 * returning its result and rethrowing any exception it raises.
 */
using System;
using System.Data;
namespace Services.DAL
{
	/// <summary>
	/// 传送数据回服务器的类。
	/// </summary>
	public class transT_custExisting
	{
		public bool transupdateT_custExisting(DataSet dst)
		{
			try
			{
				DALT_custExisting bt = new DALT_custExisting();
				if(bt.UpdateT_custExisting(dst.Tables["T_custExisting"]))
				{
					return true;
				}
				else
				{
					return false;
				}

			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
	}
}
