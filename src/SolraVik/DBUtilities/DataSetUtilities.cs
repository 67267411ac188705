using System;
using System.Data;
using System.Data.OleDb;





namespace SolraVik.DBUtilities
{
	/// <summary>
	/// This class handles DataSet and connection operations
	/// </summary>
	public class DataSetUtilities
	{
		public DataSetUtilities()
		{
		}



		public static DataSet CreateDataSetWithTables(string[] paramArrayTableNames, string paramConnectionString) 
		{
	
			return CreateDataSetWithTables(paramArrayTableNames, paramConnectionString, true);
			
		}

		public static DataSet CreateDataSetWithTables(string[] paramArrayTableNames, string paramConnectionString, bool paramFillData) 
		{

			return CreateDataSetWithTables(paramArrayTableNames, null, paramConnectionString, paramFillData);
			
		}
		public static DataSet CreateDataSetWithTables(string[] paramArrayTableNames, string[] paramArrayTableWhereClauses, string paramConnectionString, bool paramFillData) 
		{


			#region Original Tables
			OleDbConnection DBconnection=new OleDbConnection(paramConnectionString);
			OleDbDataAdapter adp;
			DataSet ds=new DataSet(paramArrayTableNames[0]);

			DBconnection.Open();

			//create parent tables
			for(int i=0; i<paramArrayTableNames.Length;i++)
			{
				DataTable MasterTable=new DataTable(paramArrayTableNames[i]);
				string sFirstColumnName=DataTableUtilities.FirstColumnNameAfterPrimaryKey(MasterTable.TableName, DBconnection);
				if (paramArrayTableWhereClauses!=null)
				{
					string strWhereClause="";
					if (paramArrayTableWhereClauses[i] != null) 
					{
						strWhereClause=paramArrayTableWhereClauses[i];
					}
					adp=new OleDbDataAdapter("SELECT * FROM ["+MasterTable.TableName.Replace("]","]]")+"] "+strWhereClause+" ORDER BY ["+sFirstColumnName.Replace("]","]]")+"]",DBconnection);
				}
				else
				{
					adp=new OleDbDataAdapter("SELECT * FROM ["+MasterTable.TableName.Replace("]","]]")+"] ORDER BY ["+sFirstColumnName.Replace("]","]]")+"]",DBconnection);
				}	

				adp.FillSchema(MasterTable,SchemaType.Source);

				if (paramFillData==true)
				{
					adp.Fill(MasterTable);		
				}
			
				ds.Tables.Add(MasterTable);
			}

			//infer Relations
			DataSetSchemaHelper.InferDataRelationsForTablesInDataSet(DBconnection,ds);

			//set Primary Key properties
			DataTableUtilities.SetPrimaryKeyExtendedProperty(ds);

			//set Foreign Key properties
			DataTableUtilities.SetForeignKeyExtendedProperty(ds);

			//set AllowDBNull properties
			DataTableUtilities.SetAllowDBNullProperty(ds,DBconnection);

			//set Lookup properties
			DataTableUtilities.SetLookUpExtendedPropertyForDataSet(ds,DBconnection);
			#endregion


			#region Create Tables with selected Views
			//we have created the first Tables=> ds
			//instead we wish to have one with views from those tables

			DataSet ds_view=DataTableUtilities.CreateDataSetWithViewsFromDataSet(ds, paramArrayTableWhereClauses, DBconnection, paramFillData);
			
			//infer data relations in the DataSet
			DataSetSchemaHelper.InferDataRelationsForTablesInDataSet(DBconnection,ds_view);
			
			//because views have different columns, that won't have the same PrimaryKeys as their DataTables,
			//create an array of PKs
			
			foreach(DataTable DT in ds.Tables) 
			{
				DataColumn[] dc_arr=new DataColumn[DT.PrimaryKey.Length];
				int i=0;
				foreach (DataColumn Col in DT.PrimaryKey) 
				{
					dc_arr[i]=ds_view.Tables[DT.TableName].Columns[Col.ColumnName];
					i++;
				}
				ds_view.Tables[DT.TableName].PrimaryKey=dc_arr;
			
			}
			

			//set Primary Key properties
			DataTableUtilities.SetPrimaryKeyExtendedProperty(ds_view);

			//set Foreign Key properties
			DataTableUtilities.SetForeignKeyExtendedProperty(ds_view);

			//set AllowDBNull properties
			DataTableUtilities.SetAllowDBNullProperty(ds_view,DBconnection);

			//set Lookup properties
			DataTableUtilities.SetLookUpExtendedPropertyForDataSet(ds_view,DBconnection);
			#endregion


		DBconnection.Close();
		return ds_view;

		}
	}
}
