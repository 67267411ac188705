using System;
using System.Data;
using System.Collections;
using System.Data.OleDb;

namespace SolraVik.DBUtilities
{
	/// <summary>
	/// Loads related tables and infers DataRelations from the database's foreign keys.
	/// </summary>
	public class SchemaHelper
	{
		public static readonly string FK_COL_NAME = "FK_COLUMN_NAME";
		public static readonly string PK_COL_NAME = "PK_COLUMN_NAME";

		public static readonly string FK_TABLE_NAME = "FK_TABLE_NAME";
		public static readonly string PK_TABLE_NAME = "PK_TABLE_NAME";
		public static readonly string FK_NAME = "FK_NAME";

		private SchemaHelper()
		{
		}
        
		public static DataTable GetForeignKeysSchemaTable(OleDbConnection connection, string tableName)
		{

			DataTable schemaTable=connection.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys, null);
			schemaTable.DefaultView.Sort = "FK_NAME";
			schemaTable=schemaTable.DefaultView.ToTable();
			return schemaTable;

		}
                public static DataTable GetForeignKeysSchemaTable(OleDbConnection connection)
		{
			return GetForeignKeysSchemaTable(connection, null);
		}


		private static void CreateTableIf(DataSet ds, string tableName, OleDbConnection connection, bool boolCreate, bool boolFill)
		{
			if (boolCreate == true )
			{
				OleDbDataAdapter adp=new OleDbDataAdapter("",connection);
				CreateAndFillSchemaAndDataIfMissing(connection, ds, adp, tableName, boolFill);
			}
		}



		private static void CreateRelationsForAllSchemaRows(DataTable schemaTable, OleDbConnection connection, DataSet ds, string tableName,
													bool createOriginal, bool fillOriginal,
													bool createParentTables, bool fillParentTables,
													bool createChildTables, bool fillChildTables)
		{

			string PrimaryTableStr;
			string ChildTableStr;
			string PrimaryColumnName;
			string ChildColumnName;
			
			ArrayList PrimaryColumnNameArrayList = new ArrayList();
			ArrayList ChildColumnNameArrayList =  new ArrayList();

			if (schemaTable.Rows.Count==0)
			{
				//no foreign keys whatsoever
				//so no need to create any Relations
				return;
			}
						
			for (int row=0;row<=schemaTable.Rows.Count-1;row++)
			{
				


				// set the master, initial table to "tableName" value
				
				DataRow dr=schemaTable.Rows[row];
				
				PrimaryTableStr=dr[SchemaHelper.PK_TABLE_NAME].ToString();
				ChildTableStr=dr[SchemaHelper.FK_TABLE_NAME].ToString();
				string relationName_Current=dr[SchemaHelper.FK_NAME].ToString();
				// Without a table name every foreign key counts, as seen from its child table.
				string thisTableName=tableName==null ? ChildTableStr : tableName;

				string PrimaryTableStrNext;
				string ChildTableStrNext;
				string relationName_Next;
				
				if (row<schemaTable.Rows.Count-1) 
				{
					DataRow drNext=schemaTable.Rows[row+1];
					PrimaryTableStrNext=drNext[SchemaHelper.PK_TABLE_NAME].ToString();
					ChildTableStrNext=drNext[SchemaHelper.FK_TABLE_NAME].ToString();
					relationName_Next=drNext[SchemaHelper.FK_NAME].ToString();
				}
				else 
				{
					PrimaryTableStrNext="";
					ChildTableStrNext="";
					relationName_Next="";
				}
				
			
				if  (PrimaryTableStr.ToUpper()==thisTableName.ToUpper() )
				{
					CreateTableIf(ds, PrimaryTableStr, connection, createParentTables,fillParentTables);
					CreateTableIf(ds, ChildTableStr, connection, createChildTables,fillChildTables);
				}

				if (ChildTableStr.ToUpper()==thisTableName.ToUpper() )
				{
					CreateTableIf(ds, PrimaryTableStr, connection, createParentTables,fillParentTables);
					CreateTableIf(ds, ChildTableStr, connection, createChildTables,fillChildTables);
				}


				if  (PrimaryTableStr.ToUpper()==thisTableName.ToUpper() )
				{
					//check DataColumn containing table, to avoid exceptions
					if (ds.Tables[PrimaryTableStr] != null)
					{


						//we get to add the primary key that DataRelation needs

						PrimaryColumnName=dr[SchemaHelper.PK_COL_NAME].ToString();
						if (ds.Tables[PrimaryTableStr].Columns.Contains(PrimaryColumnName)) 
						{
							PrimaryColumnNameArrayList.Add(ds.Tables[PrimaryTableStr].Columns[PrimaryColumnName]);
						}
					}
					//check DataColumn containing table, to avoid exceptions
					if (ds.Tables[ChildTableStr] != null)
					{
						
						//and we get to add a foreign key
						ChildColumnName=dr[SchemaHelper.FK_COL_NAME].ToString();
						if (ds.Tables[ChildTableStr].Columns.Contains(ChildColumnName)) 
						{
							ChildColumnNameArrayList.Add(ds.Tables[ChildTableStr].Columns[ChildColumnName]);
						}
					}

										
				}
				
				// A foreign key of the table to itself was read just above.
				else if (ChildTableStr.ToUpper()==thisTableName.ToUpper() )
				{
					//check DataColumn containing table, to avoid exceptions
					if (ds.Tables[PrimaryTableStr] != null)
					{
						//we get to add the primary key that DataRelation needs
						PrimaryColumnName=dr[SchemaHelper.PK_COL_NAME].ToString();
						if (ds.Tables[PrimaryTableStr].Columns.Contains(PrimaryColumnName)) 
						{
							PrimaryColumnNameArrayList.Add(ds.Tables[PrimaryTableStr].Columns[PrimaryColumnName]);
						}
					}
					//check DataColumn containing table, to avoid exceptions
					if (ds.Tables[ChildTableStr] != null)
					{
						
						//and we get to add a foreign key
						ChildColumnName=dr[SchemaHelper.FK_COL_NAME].ToString();
						if (ds.Tables[ChildTableStr].Columns.Contains(ChildColumnName)) 
						{
							ChildColumnNameArrayList.Add(ds.Tables[ChildTableStr].Columns[ChildColumnName]);
						}
					}
	
				}

				if ((PrimaryTableStrNext.ToUpper()!= PrimaryTableStr.ToUpper() )||
					(ChildTableStrNext.ToUpper()!= ChildTableStr.ToUpper()) ||
					(relationName_Next.ToUpper()!= relationName_Current.ToUpper()) 
					)
				{
					if (ds.Tables.Contains(ChildTableStr) && ds.Tables.Contains(PrimaryTableStr) ) 
					{
						if (
							ChildTableStr.ToUpper()==thisTableName.ToUpper()
							||
							PrimaryTableStr.ToUpper()==thisTableName.ToUpper()
							)
						{
						
							string sName=relationName_Current;


							if ( (PrimaryColumnNameArrayList.Count>0) && 
								(ChildColumnNameArrayList.Count>0) )
							{
								CreateDataRelation(ds, sName, PrimaryTableStr, PrimaryColumnNameArrayList, ChildTableStr, ChildColumnNameArrayList);
							}
						}
					}
					PrimaryColumnNameArrayList.Clear();
					ChildColumnNameArrayList.Clear();

				}


			}

		}
		
				
		public static void InferDataRelations(OleDbConnection connection, DataSet ds, string tableName,
												bool createMasterTableIfMissing, bool fillMasterTable,
												bool createParentTableIfMissing, bool fillParentTable,
												bool createChildTableIfMissing, bool fillChildTable)
		{
			//create the master table
			CreateTableIf(ds, tableName, connection, createMasterTableIfMissing && tableName!=null,fillMasterTable);
			
			//get the schema table
			DataTable schemaTable=GetForeignKeysSchemaTable(connection,tableName);
			schemaTable.DefaultView.Sort = "FK_NAME";
			schemaTable=schemaTable.DefaultView.ToTable();
			
			//create parent tables, child tables and data relations
			CreateRelationsForAllSchemaRows(schemaTable, connection, ds,tableName,
				createMasterTableIfMissing,fillMasterTable,
				createParentTableIfMissing, fillParentTable,
				createChildTableIfMissing,fillChildTable);
											
		}

		public static void InferDataRelationsRecursion(OleDbConnection connection, DataSet ds, string tableName,
			bool createMasterTableIfMissing, bool fillMasterTable,
			bool createParentTableIfMissing, bool fillParentTable,
			bool createChildTableIfMissing, bool fillChildTable, ArrayList visitedTables = null)
		{
			// The tables already walked are not walked again, so a walk that comes back to a
			// table, from parent to child and back or along a key of a table to itself, ends.
			if (visitedTables == null)
			{
				visitedTables = new ArrayList();
			}
			if (visitedTables.Contains(tableName))
			{
				return;
			}
			visitedTables.Add(tableName);

			if (createMasterTableIfMissing == true) 
			{
				foreach(DataRelation dr in ds.Tables[tableName].ParentRelations)
				{
					InferDataRelations(connection,ds,dr.ParentTable.TableName,
						createMasterTableIfMissing,fillMasterTable,
						createParentTableIfMissing,fillParentTable,
						createChildTableIfMissing,fillChildTable);

					InferDataRelationsRecursion(connection,ds,dr.ParentTable.TableName,
						createMasterTableIfMissing,fillMasterTable,
						createParentTableIfMissing,fillParentTable,
						createChildTableIfMissing,fillChildTable,visitedTables);
				}
			}

			if  (createChildTableIfMissing == true) 
			{
				foreach(DataRelation dr in ds.Tables[tableName].ChildRelations)
				{
					InferDataRelations(connection,ds,dr.ChildTable.TableName,
						createMasterTableIfMissing,fillMasterTable,
						createParentTableIfMissing,fillParentTable,
						createChildTableIfMissing,fillChildTable);

					InferDataRelationsRecursion(connection,ds,dr.ChildTable.TableName,
						createMasterTableIfMissing,fillMasterTable,
						createParentTableIfMissing,fillParentTable,
						createChildTableIfMissing,fillChildTable,visitedTables);
				}
			}
		}

		public static DataRelation CreateDataRelation(DataSet ds, string RelationName, string PrimaryTableName, ArrayList PrimaryColumnNameArrayList, string ChildTableName, ArrayList ChildColumnNameArrayList)
		{
			DataColumn [] PrimaryColumnArray=new DataColumn[PrimaryColumnNameArrayList.Count];
			DataColumn [] ChildColumnArray=new DataColumn[ChildColumnNameArrayList.Count];

			PrimaryColumnNameArrayList.CopyTo(PrimaryColumnArray);
			ChildColumnNameArrayList.CopyTo(ChildColumnArray);

			bool bFKConstraintIsOK = true;	//gets sets to false if a FK constraint is determined to be bad
			
			#region checks to see if ColumnNames exist in their respective Tables
			//
			// loop through columns collection to see if columns exist
			//
			for (int i = 0; i < PrimaryColumnArray.Length; i++)
			{
				System.Data.DataColumn objDataColumn = PrimaryColumnArray[i];

				if (!ds.Tables[objDataColumn.Table.TableName].Columns.Contains(objDataColumn.ColumnName))
				{
					//column does not exist
					bFKConstraintIsOK = false;
				}
			}
			
			//
			// loop through columns collection to see if columns exist
			//
			for (int i = 0; i < ChildColumnArray.Length; i++)
			{
				System.Data.DataColumn objDataColumn = ChildColumnArray[i];

				if (!ds.Tables[objDataColumn.Table.TableName].Columns.Contains(objDataColumn.ColumnName))
				{
					//column does not exist
					bFKConstraintIsOK = false;
				}
			}
			#endregion

			// Add the relation to the DataSet
			if (!ds.Relations.Contains(RelationName) && bFKConstraintIsOK)
			{
				System.Data.DataRelation objDataRelation = ds.Relations.Add(RelationName, PrimaryColumnArray, ChildColumnArray);
				return objDataRelation;
			}
			else
			{
				return null;
			}

		}

		public static void CreateAndFillSchemaAndDataIfMissing(OleDbConnection connection, DataSet ds, OleDbDataAdapter adp, string TableName, bool boolFill)
		{
			if (ds.Tables.Contains(TableName)==false) 
			{
				adp.SelectCommand.CommandText="SELECT * FROM ["+TableName.Replace("]","]]")+"]  ORDER BY ["+DataTableUtilities.FirstColumnNameAfterPrimaryKey(TableName,connection).Replace("]","]]")+"]";
				adp.FillSchema(ds, SchemaType.Source, TableName);
				if (boolFill) 
				{
					adp.Fill(ds, TableName);		
				}
			}
		}

		
	
	}
}
