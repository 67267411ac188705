/*
 * Builds DataRelations in a DataSet from the foreign keys an OLE DB provider reports.
 * InferDataRelationsForTablesInDataSet reads the provider's foreign key schema rows sorted by
 * FK_NAME, then hands them to CreateRelationsForAllSchemaRows. That method walks the rows once for
 * each table already in the DataSet. It gathers the columns of consecutive rows that share one key
 * into two shared lists, and at each key boundary passes them to CreateDataRelation and clears
 * them. CreateAndFillSchemaAndDataIfMissing loads a whole table by name, but only when the DataSet
 * lacks it.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.OleDb;

namespace SolraVik.DBUtilities
{
	/// <summary>
	/// Infers DataRelations between the tables already present in a DataSet.
	/// </summary>
	public class DataSetSchemaHelper
	{
		private DataSetSchemaHelper()
		{
		}

		/// <summary>
		/// Null restrictions return every foreign key the provider reports, not only those of
		/// tables in a given DataSet.
		/// </summary>
		public static DataTable GetForeignKeysSchemaTable(OleDbConnection connection)
		{

			DataTable schemaTable=connection.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys, null);
			// Sorting by key name puts the rows of one multi-column key next to each other, which
			// the grouping in CreateRelationsForAllSchemaRows relies on.
			schemaTable.DefaultView.Sort = "FK_NAME"; 
			// The sort only affects the view, so ToTable copies it into a new table whose Rows
			// index follows the sorted order.
			schemaTable=schemaTable.DefaultView.ToTable();
			return schemaTable;

		}
                
		




		/// <summary>
		/// The adapter starts with empty command text; CreateAndFillSchemaAndDataIfMissing sets the
		/// text before any query runs.
		/// </summary>
		private static void CreateTableIf(DataSet ds, string tableName, OleDbConnection connection)
		{
			OleDbDataAdapter adp=new OleDbDataAdapter("",connection);
			CreateAndFillSchemaAndDataIfMissing(connection, ds, adp, tableName);
		}



		/// <summary>
		/// A schema row adds columns when its parent or child table is the current table j,
		/// compared in upper case. A key is seen again for each table it touches, but the second
		/// pass finds the relation name already taken and CreateDataRelation returns null. For
		/// example, key FK_A has two rows (Orders.CustId to Customers.Id, Orders.Region to
		/// Customers.Region). Row 0's next row is the same key, so nothing is flushed. Row 1 is
		/// last, so its look-ahead is empty and FK_A is created with two column pairs.
		/// </summary>
		private static void CreateRelationsForAllSchemaRows(DataTable schemaTable, OleDbConnection connection, DataSet ds)
		{

			string PrimaryTableName;
			string ChildTableName;
			string PrimaryColumnName;
			string ChildColumnName;
			
			// These lists hold the DataColumn objects of the key being read and carry over from
			// row to row until a boundary clears them.
			ArrayList PrimaryColumnNameArrayList = new ArrayList();
			ArrayList ChildColumnNameArrayList =  new ArrayList();
		

			// With no foreign key rows there is nothing to group, so no table is touched.
			if (schemaTable.Rows.Count==0)
			{
				//no foreign keys whatsoever
				//so no need to create any Relations
				return;
			}
			else 
			{
				string PrimaryTableStrNext;
				string ChildTableStrNext;
				string RelationName;
				ArrayList TableNameArrayList = new ArrayList();
				string RelationName_Next;


 
				
				// The outer loop runs once for each table the DataSet holds at this point.
				foreach(DataTable Tbl in ds.Tables)
				{
					TableNameArrayList.Add(Tbl.TableName);
				}
				

				
				for (int j = 0; j<TableNameArrayList.Count ; j++) 
				{
		
					for (int row = 0; row <=schemaTable.Rows.Count-1; row++)
					{
				
						DataRow dr=schemaTable.Rows[row];
						
						PrimaryTableName=dr[SchemaHelper.PK_TABLE_NAME].ToString();
						ChildTableName=dr[SchemaHelper.FK_TABLE_NAME].ToString();
						RelationName =dr[SchemaHelper.FK_NAME].ToString();
						

						
						// On the last row the look-ahead names are empty, so the boundary test
						// below fires and the final key is flushed.
						if (row<schemaTable.Rows.Count-1) 
						{
							DataRow drNext=schemaTable.Rows[row+1];
							PrimaryTableStrNext=drNext[SchemaHelper.PK_TABLE_NAME].ToString();
							ChildTableStrNext=drNext[SchemaHelper.FK_TABLE_NAME].ToString();
							RelationName_Next=drNext[SchemaHelper.FK_NAME].ToString();

						}
						else 
						{
							PrimaryTableStrNext="";
							ChildTableStrNext="";
							RelationName_Next="";
						}
						


						if  (PrimaryTableName.ToUpper()==((string) TableNameArrayList[j]).ToUpper() )
						{
							//este masterul nostru
							
							//check DataColumn containing table, to avoid exceptions
							if (ds.Tables[PrimaryTableName] != null)
							{
								//der isch der master
								
								//we get to add the primary key that DataRelation needs
								PrimaryColumnName=dr[SchemaHelper.PK_COL_NAME].ToString();
								// A column missing from the DataSet table is left out of the list
								// instead of causing a lookup exception.
								if (ds.Tables[PrimaryTableName].Columns.Contains(PrimaryColumnName)) 
								{
									PrimaryColumnNameArrayList.Add(ds.Tables[PrimaryTableName].Columns[PrimaryColumnName]);
								}
								
							}
							
							//check DataColumn containing table, to avoid exceptions
							if (ds.Tables[ChildTableName] != null)
							{
								
								//and we get to add a foreign key
								ChildColumnName=dr[SchemaHelper.FK_COL_NAME].ToString();
								if (ds.Tables[ChildTableName].Columns.Contains(ChildColumnName))
								{
									ChildColumnNameArrayList.Add(ds.Tables[ChildTableName].Columns[ChildColumnName]);
								}
							}
						}
						
						
						
						
						// A foreign key of the table to itself was read just above.
						else if (ChildTableName.ToUpper()==((string) TableNameArrayList[j]).ToUpper() )
						{
							
							
							
							//check DataColumn containing table, to avoid exceptions
							if (ds.Tables[PrimaryTableName] != null)
							{
								//we get to add the primary key that DataRelation needs
								PrimaryColumnName=dr[SchemaHelper.PK_COL_NAME].ToString();
								if (ds.Tables[PrimaryTableName].Columns.Contains(PrimaryColumnName)) 
								{
									PrimaryColumnNameArrayList.Add(ds.Tables[PrimaryTableName].Columns[PrimaryColumnName]);
								}
							}
							
							//check DataColumn containing table, to avoid exceptions
							if (ds.Tables[ChildTableName] != null)
							{
								
								//and we get to add a foreign key
								ChildColumnName=dr[SchemaHelper.FK_COL_NAME].ToString();
								if (ds.Tables[ChildTableName].Columns.Contains(ChildColumnName))
								{
									ChildColumnNameArrayList.Add(ds.Tables[ChildTableName].Columns[ChildColumnName]);
								}
							}
						}
						

						// A change in parent table, child table or key name, ignoring case, ends
						// the current key. Its gathered columns are used now, before the next row
						// adds its own.
						if ((PrimaryTableStrNext.ToUpper()!= PrimaryTableName.ToUpper() )||
							(ChildTableStrNext.ToUpper()!= ChildTableName.ToUpper()) ||
							(RelationName_Next.ToUpper()!= RelationName.ToUpper()) 
							)
						{
							// Both ends must be loaded, since the relation links columns of two
							// tables in this DataSet.
							if (ds.Tables.Contains(ChildTableName) && ds.Tables.Contains(PrimaryTableName) ) 
							{
								if (
									ChildTableName.ToUpper()== ((string) TableNameArrayList[j]).ToUpper()
									||
									PrimaryTableName.ToUpper()== ((string) TableNameArrayList[j]).ToUpper()
									)
								{
								
									string sName=RelationName;
		
									
				
									// A key none of whose columns were found on either side yields
									// empty lists, and no relation is attempted.
									if ( (PrimaryColumnNameArrayList.Count>0) && 
										(ChildColumnNameArrayList.Count>0) )
									{
										CreateDataRelation(ds, sName, PrimaryTableName, PrimaryColumnNameArrayList, ChildTableName, ChildColumnNameArrayList);
									}
								}
							}
							// The lists are cleared at every boundary, whether or not a relation
							// was added, so one key's columns never reach the next key.
							PrimaryColumnNameArrayList.Clear();
							ChildColumnNameArrayList.Clear();
						}
					}
				}
			
			
			}

		}



		/// <summary>
		/// Walks the rows like CreateRelationsForAllSchemaRows but with these differences: the
		/// relation name is built from the two table names, and columns are fetched by indexer
		/// without a Contains check. Both table tests are separate ifs, so a key from a table to
		/// itself adds its columns twice.
		/// </summary>
		private static void OBSOLETECreateRelationsForAllSchemaRows(DataTable schemaTable, OleDbConnection connection, DataSet ds)
		{

			string PrimaryTableStr;
			string ChildTableStr;
			
			ArrayList PrimaryColumnNameArrayList = new ArrayList();
			ArrayList ChildColumnNameArrayList =  new ArrayList();
		

			if (schemaTable.Rows.Count==0)
			{
				//no foreign keys whatsoever
				//so no need to create any Relations
				return;
			}
			else 
			{
				string PrimaryTableStrNext;
				string ChildTableStrNext;
				string RelationName;
				ArrayList TableNameArrayList = new ArrayList();
				string RelationName_Next;


 
				
				foreach(DataTable Tbl in ds.Tables)
				{
					TableNameArrayList.Add(Tbl.TableName);
				}
				
				for (int j = 0; j<TableNameArrayList.Count ; j++) 
				{
		
					for (int row = 0; row <=schemaTable.Rows.Count-1; row++)
					{
				
						DataRow dr=schemaTable.Rows[row];
						
						PrimaryTableStr=dr[SchemaHelper.PK_TABLE_NAME].ToString();
						ChildTableStr=dr[SchemaHelper.FK_TABLE_NAME].ToString();
						RelationName =dr[SchemaHelper.FK_NAME].ToString();
						

						
						if (row<schemaTable.Rows.Count-1) 
						{
							DataRow drNext=schemaTable.Rows[row+1];
							PrimaryTableStrNext=drNext[SchemaHelper.PK_TABLE_NAME].ToString();
							ChildTableStrNext=drNext[SchemaHelper.FK_TABLE_NAME].ToString();
							RelationName_Next=drNext[SchemaHelper.FK_NAME].ToString();
						}
						else 
						{
							PrimaryTableStrNext="";
							ChildTableStrNext="";
							RelationName_Next="";
						}
						



						if  (PrimaryTableStr.ToUpper()==((string) TableNameArrayList[j]).ToUpper() )
						{
							//der isch der master
							//we get to add the primary key that DataRelation needs
							if (ds.Tables[PrimaryTableStr] != null)
							{
								PrimaryColumnNameArrayList.Add(ds.Tables[PrimaryTableStr].Columns[dr[SchemaHelper.PK_COL_NAME].ToString()]);
							}
							
							if (ds.Tables[ChildTableStr] != null)
							{
							//and we get to add a foreign key
								ChildColumnNameArrayList.Add(ds.Tables[ChildTableStr].Columns[dr[SchemaHelper.FK_COL_NAME].ToString()]);
							}
						}
						
						if (ChildTableStr.ToUpper()==((string) TableNameArrayList[j]).ToUpper() )
						{
							if (ds.Tables[PrimaryTableStr] != null)
							{
								PrimaryColumnNameArrayList.Add(ds.Tables[PrimaryTableStr].Columns[dr[SchemaHelper.PK_COL_NAME].ToString()]);
							}

							if (ds.Tables[ChildTableStr] != null)
							{
								ChildColumnNameArrayList.Add(ds.Tables[ChildTableStr].Columns[dr[SchemaHelper.FK_COL_NAME].ToString()]);
							}
						}
						

						if ((PrimaryTableStrNext.ToUpper()!= PrimaryTableStr.ToUpper() )||
							(ChildTableStrNext.ToUpper()!= ChildTableStr.ToUpper()) ||
							(RelationName_Next.ToUpper()!= RelationName.ToUpper()) 
							)
						{
							
							if (ds.Tables.Contains(ChildTableStr) && ds.Tables.Contains(PrimaryTableStr) ) 
							{
								if (
									ChildTableStr.ToUpper()== ((string) TableNameArrayList[j]).ToUpper()
									||
									PrimaryTableStr.ToUpper()== ((string) TableNameArrayList[j]).ToUpper()
									)
								{
								
									// Two keys between the same pair of tables get the same name
									// here, so CreateDataRelation returns null for the second.
									string sName=PrimaryTableStr+"_"+ChildTableStr;
		
									CreateDataRelation(ds, sName, PrimaryTableStr, PrimaryColumnNameArrayList, ChildTableStr, ChildColumnNameArrayList);
								}
							}
							PrimaryColumnNameArrayList.Clear();
							ChildColumnNameArrayList.Clear();
						}
					}
				}
			
			
			}




		


		}

		
		/// <summary>
		/// The schema table must be read first, since its sorted rows drive all grouping; the
		/// DataSet's tables must already be loaded, because no tables are created here.
		/// </summary>
		public static void InferDataRelationsForTablesInDataSet(OleDbConnection connection, DataSet ds)
		{
			DataTable schemaTable=GetForeignKeysSchemaTable(connection);
			CreateRelationsForAllSchemaRows(schemaTable, connection, ds);

		}
		/// <summary>
		/// Copies the two lists into arrays in their gathered order, so the nth parent column pairs
		/// with the nth child column. Returns null when the name is already a relation in the
		/// DataSet or a column's table no longer holds a column of that name.
		/// </summary>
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

				// The column is looked up again through its own table's name in this DataSet.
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
				// Passing false adds the relation without creating unique or foreign key
				// constraints on the two tables.
				System.Data.DataRelation objDataRelation = ds.Relations.Add(RelationName, PrimaryColumnArray, ChildColumnArray, false);
				return objDataRelation;
			}
			else
			{
				return null;
			}

		}

		/// <summary>
		/// Only runs when the DataSet has no table of that name, so an existing table and its rows
		/// are kept. The adapter must have a SelectCommand, as one built with command text does.
		/// </summary>
		public static void CreateAndFillSchemaAndDataIfMissing(OleDbConnection connection, DataSet ds, OleDbDataAdapter adp, string TableName)
		{
			if (!ds.Tables.Contains(TableName))
			{
				// Doubling each closing bracket keeps the name inside its brackets: a table named
				// A]B gives SELECT * FROM [A]]B].
				adp.SelectCommand.CommandText="SELECT * FROM ["+TableName.Replace("]","]]")+"]";
				// FillSchema runs before Fill so the new table takes its columns, types and
				// primary key from the source before any rows are loaded.
				adp.FillSchema(ds, SchemaType.Source, TableName);
				adp.Fill(ds, TableName);		
			}
		}

		
	
	}
}
