using System;
using System.Xml.XPath;
using System.Collections;
using System.Windows.Forms;
using System.Data;

namespace CyvaNo
{	
	public partial class HelperConstraints : DocumentObserver
	{	
		/// <summary>
		/// Each category has an explicit number from NONE = 0 to GROUP_RATIO_CONSTRAINT = 4, so a
		/// stored integer keeps its meaning even if the members are reordered.
		/// </summary>
		public enum CONSTRAINT_CATEGORIES 
		{
			NONE = 0,
			PORTFOLIO_CONSTRAINT = 1,
			ASSET_CONSTRAINT = 2,			
			GROUP_CONSTRAINT = 3,
			GROUP_RATIO_CONSTRAINT = 4,
		}	

			#region Constructor
			/// <summary>
			/// The single shared instance, created by the first call to Instance().
			/// </summary>
			private static HelperConstraints m_instance;		
			
			/// <summary>
			/// Private, so Instance() is the only way to obtain an object.
			/// </summary>
			private HelperConstraints()
			{	
			}

			public static HelperConstraints Instance()
			{
				// The first caller creates the object; every later call gets that same one back.
				if ( m_instance == null )
				{
					m_instance = new HelperConstraints();
				}
				return m_instance;
			}

			private static XPathExpression m_get_wb_constraint_rows;
			private static XPathExpression m_get_wb_constraints_parent;
			private static XPathExpression m_get_weights_bound_by_id;
			private static XPathExpression m_get_constraints;
			private static XPathExpression m_get_group_definition_row;
			#endregion
			#region SetConstraintsRow, GetConstraintsRow

			/// <summary>
			/// Cached constraints row that nearly every method here reads through
			/// GetConstraintsRow. It stays null until OnNewDocOpen assigns it from
			/// GetConstraintsRowFromDocument, and while it is null most methods skip their document
			/// work and return false.
			/// </summary>
			private static Document.ConstraintsRow m_constraints_row = null;

			public Document.ConstraintsRow GetConstraintsRow()
			{
				return m_constraints_row;
			}
			#endregion

			#region GetMin/MaxWeightsAsMatrix

			/// <summary>
			/// Fills output from the mirror's active min-weights matrix; the bool is the mirror's
			/// own result.
			/// </summary>
			public bool GetMinWeightsAsMatrix(ref mwArray output)
			{
				return BinaryDocumentMirror.Instance().GetActiveMinWeightsMatrix( ref output );
			}

			public bool GetMaxWeightsAsMatrix(ref mwArray output)
			{
				return BinaryDocumentMirror.Instance().GetActiveMaxWeightsMatrix(ref output);
			}
			#endregion

			#region GetNumEnabledOtherConstraints

			public int GetNumEnabledOtherConstraints()
			{
				return 0;
			}
			#endregion

			#region Refresh AcrtiveMax/MinWeightsMatrix
			/// <summary>
			/// The matrix is stored in the mirror before the change event is raised, so the mirror
			/// already holds the new values when the event goes out. Always returns true.
			/// </summary>
			public bool RefreshActiveMaxWeightsMatrix(ref mwArray max_weights)
			{			
				BinaryDocumentMirror.Instance().SetActiveMaxWeightsMatrix( ref max_weights );
				DocumentObserver.FireOnMaxWeightsChange();
				return true;
			}

			public bool RefreshActiveMinWeightsMatrix(ref mwArray min_weights)
			{			
				BinaryDocumentMirror.Instance().SetActiveMinWeightsMatrix( ref min_weights );
				DocumentObserver.FireOnMinWeightsChange();
				return true;
			}
			#endregion

			#region Portfolio Constraint Functions

			// Turn on Sum of weights constraint by default.
			public bool CreateDefaultSumOfWeightsConstraint()
			{
				// Adds an enabled Weight constraint with operator EQ, right-hand side 1.0 and
				// display row 1 to the mirror only; no document rows are touched here.
				BinaryDocumentMirror.Instance().AddPortfolioConstraint(QP_DLL_OPERATORS.EQ, 1.0, CONSTRAINT_TYPES.Weight, 1, true);

				return true;
			}

			/// <summary>
			/// The parameters arrive with type before operator, but the mirror call takes operator
			/// first, so this wrapper reorders them.
			/// </summary>
			public void AddPortfolioConstraint(CONSTRAINT_TYPES type, QP_DLL_OPERATORS op, double rhs, int display_row, bool is_enabled)
			{
				BinaryDocumentMirror.Instance().AddPortfolioConstraint(op, rhs, type, display_row, is_enabled);	
			}

			public bool SetPortfolioConstraintsToDocument()
			{
				// Passes the mirror's whole portfolio-constraint list to SetPortfolioConstraints
				// and returns its result unchanged.
				return SetPortfolioConstraints( BinaryDocumentMirror.Instance().GetPortfolioConstraintList() );
			}
			#endregion

			#region Load Constraints from document, set constraints to document

			public bool LoadPortfolioConstraintsFromDocument()
			{ 
				bool return_value = false;

				// The mirror list is cleared first, so a reload replaces rather than appends; this
				// happens even when the cached row is null, which leaves the list empty and
				// returns false.
				BinaryDocumentMirror.Instance().ClearAllPortfolioConstraints();
				Document.ConstraintsRow constraints_row = Instance().GetConstraintsRow();
				if ( constraints_row != null )
				{
					Document.PortfolioConstraintsRow[] rows = constraints_row.GetPortfolioConstraintsRows();
					// Only a single PortfolioConstraints container is read. With zero or several
					// containers nothing is loaded, yet the method still returns true because the
					// constraints row exists.
					if ( rows.Length == 1 )
					{
						Document.PortfolioConstraintRow[] constraint_rows = rows[0].GetPortfolioConstraintRows();
						if ( constraint_rows.Length != 0 )
						{							
							for (int c = 0; c < constraint_rows.Length; c++)
							{
								// A null display row becomes -1; otherwise the stored value is
								// cast to int.
								int display_row = -1;
								if (!constraint_rows[c].Ism_display_rowNull() )
								{
									display_row = (int) constraint_rows[c].m_display_row;
								}
								// Operator and type strings go through StringToQPDllOperator and
								// StringToConstraintType, so an unrecognised operator loads as EQ
								// and an unrecognised type as NONE.
								BinaryDocumentMirror.Instance().AddPortfolioConstraint(StringToQPDllOperator(constraint_rows[c].m_operator), constraint_rows[c].m_rhs, StringToConstraintType(constraint_rows[c].m_portfolio_constraint_type ), display_row, constraint_rows[c].m_enabled );
							}							
						}
					}
					return_value = true;
				}

				return return_value;
			}

			/// <summary>
			/// Mirror-only add; the instrument id is passed ahead of the type to match the mirror's
			/// parameter order.
			/// </summary>
			public void AddAssetConstraints(CONSTRAINT_TYPES type, string m_instrument_id, QP_DLL_OPERATORS op, double rhs, int display_row, bool is_enabled)
			{
				BinaryDocumentMirror.Instance().AddAssetConstraint( m_instrument_id, type, op, rhs, display_row, is_enabled);
			}

			public bool SetAssetConstraintsToDocument()
			{
				return SetAssetConstraints( BinaryDocumentMirror.Instance().GetAssetConstraintList() );
			}
			 
			public bool LoadAssetConstraintsFromDocument()
			{ 
				bool return_value = false;

				// Same pattern as the portfolio load: clear the mirror list, read only when
				// exactly one AssetConstraints container exists, and use -1 for a missing display
				// row.
				BinaryDocumentMirror.Instance().ClearAllAssetConstraints();
				Document.ConstraintsRow constraints_row = Instance().GetConstraintsRow();

				if ( constraints_row != null )
				{
					Document.AssetConstraintsRow[] rows = constraints_row.GetAssetConstraintsRows();
					if ( rows.Length == 1 )
					{
						Document.AssetConstraintRow[] constraint_rows = rows[0].GetAssetConstraintRows();
						if ( constraint_rows.Length != 0 )
						{
							for (int c = 0; c < constraint_rows.Length; c++)
							{
								int display_row = -1;
								if (!constraint_rows[c].Ism_display_rowNull() )
								{
									display_row = (int) constraint_rows[c].m_display_row;
								}
								BinaryDocumentMirror.Instance().AddAssetConstraint( constraint_rows[c].m_instrument_id, StringToConstraintType(constraint_rows[c].m_asset_constraint_type),  StringToQPDllOperator(constraint_rows[c].m_operator), constraint_rows[c].m_rhs, display_row, constraint_rows[c].m_enabled);
							}							
						}
					}
					return_value = true;
				}

				return return_value;
			}

			/// <summary>
			/// Writes one group definition and its asset scalars straight into the document tables.
			/// It needs a non-null cached constraints row, because the result of
			/// VerifyGroupDefinitionsParentNodeExist is not checked and GetConstraintsRow() is
			/// dereferenced directly; that call also leaves exactly one GroupDefinitions container,
			/// which the index 0 below relies on.
			/// </summary>
			public bool AddGroupDefinition(ArrayList asset_scalars, string group_name, string group_type, int display_row)
			{
				int num_asset_scalars = asset_scalars.Count;

				VerifyGroupDefinitionsParentNodeExist();

				// Create a group definitions row.
				Document.GroupDefinitionsRow[] group_definitions_rows = GetConstraintsRow().GetGroupDefinitionsRows();

				Document.GroupDefinitionRow[] group_definition_rows = group_definitions_rows[0].GetGroupDefinitionRows();

				// The new row is tied to the single container through its GroupDefinitionsRow
				// parent before it is added to the table.
				Document.GroupDefinitionRow new_group_definition_row = DocumentManager.Instance().GroupDefinition.NewGroupDefinitionRow();
				new_group_definition_row.m_group_name = group_name;
				new_group_definition_row.m_group_type = group_type;
				new_group_definition_row.m_display_row = display_row;
				new_group_definition_row.GroupDefinitionsRow = group_definitions_rows[0];

				DocumentManager.Instance().GroupDefinition.AddGroupDefinitionRow(new_group_definition_row);

				// The definition is looked up again by name so that each scalar row below can be
				// parented to it.
				Document.GroupDefinitionRow group_definition_row = GetGroupDefinitionRow(group_name);

				for (int s = 0; s < num_asset_scalars; s++)
				{
					// Create asset scalar rows.
					Document.AssetScalarRow asset_scalar_row = DocumentManager.Instance().AssetScalar.NewAssetScalarRow();
					// Each list element must be an AssetScalarRowStruct; the as cast yields null
					// for anything else and the next line would then throw.
					BinaryDocumentMirror.AssetScalarRowStruct struct1 = asset_scalars[s] as BinaryDocumentMirror.AssetScalarRowStruct;
					asset_scalar_row.m_instrument_id = struct1.GetInstrumentId();
					asset_scalar_row.m_scalar = struct1.GetScalarValue();
					asset_scalar_row.GroupDefinitionRow = group_definition_row;
					DocumentManager.Instance().AssetScalar.AddAssetScalarRow(asset_scalar_row);
				}
				// Returns true on every path that does not throw.
				return true;
			}

			public bool SetGroupDefinitionsToDocument()
			{							
				bool return_value = true;				

				ClearAllGroupDefinitionsInDocument(); // Must do to prevent duplicate group definition rows from accumulating in the document.

				ArrayList group_definition_structs = new ArrayList(); // ArrayList of group_definition_row_structs to store/add in document.

				group_definition_structs = BinaryDocumentMirror.Instance().GetGroupDefinitionList();
				
				int i = 0;
				// With an empty mirror list nothing is written and the result stays true, though
				// the clear above has already removed the old rows.
				if (group_definition_structs.Count > 0)
				{
					while (return_value == true)   // keep adding all the structs until all themm are in or one returns false
					{
						BinaryDocumentMirror.GroupDefinitionRowStruct current_struct = group_definition_structs[i] as BinaryDocumentMirror.GroupDefinitionRowStruct;
						// Definitions are added in mirror list order. AddGroupDefinition returns
						// true whenever it completes, so in practice the loop ends through the
						// index check below.
						return_value = Instance().AddGroupDefinition(current_struct.GetAllAssetScalars(), current_struct.GetGroupName(), current_struct.GetGroupType(), current_struct.GetDisplayRow() );
						i++;
						if (i >= group_definition_structs.Count)
						{break;}
					}
				}

				return return_value;
			}

			public bool DeleteGroupDefinition(string group_name)
			{
				// Removes the definition from the mirror only; DeleteGroupDefinitionInDocument
				// also removes the document row.
				return BinaryDocumentMirror.Instance().DeleteGroupDefinition(group_name);
			}

			/// <summary>
			/// Ensures the cached constraints row has exactly one GroupDefinitions container.
			/// Example: with none, one is created; with two, both are deleted and one fresh empty
			/// container is created, so definitions under the old ones are dropped. Returns true
			/// whenever the constraints row exists, and false with no change when it is null.
			/// </summary>
			public bool VerifyGroupDefinitionsParentNodeExist()
			{
				bool return_value = false;	// Did we successful create a default group_definition parent row.

				Document.ConstraintsRow constraints_row = GetConstraintsRow();
				if ( constraints_row != null )
				{
					Document.GroupDefinitionsRow[] group_definitions_rows = constraints_row.GetGroupDefinitionsRows();
					if ( group_definitions_rows.Length != 1 )
					{						
						// Clear all rows of this type since we expect only 1 row of this type to exist.
						for (int r = 0; r < group_definitions_rows.Length; r++)
						{
							group_definitions_rows[r].Delete();
						}

						// create group definitions rows.
						Document.GroupDefinitionsRow group_definitions_row = DocumentManager.Instance().GroupDefinitions.NewGroupDefinitionsRow();
						group_definitions_row.ConstraintsRow = constraints_row;
						DocumentManager.Instance().GroupDefinitions.AddGroupDefinitionsRow(group_definitions_row);
					}
					return_value = true;
				}	
				return return_value;
			}

			/// <summary>
			/// Removes every definition row under the first GroupDefinitions container but keeps
			/// the container itself. Returns true only when a container exists, even if it held no
			/// definitions.
			/// </summary>
			public bool ClearAllGroupDefinitionsInDocument()
			{
				bool return_value = false;

				Document.ConstraintsRow constraints_row	= GetConstraintsRow();
				if ( constraints_row != null )
				{
					Document.GroupDefinitionsRow[] group_definitions_rows	= constraints_row.GetGroupDefinitionsRows();
					if (group_definitions_rows.Length > 0)
					{
						Document.GroupDefinitionRow[] rows_to_delete = group_definitions_rows[0].GetGroupDefinitionRows();

						for (int i = 0; i < rows_to_delete.Length; i++)
						{
							// this will automatically delete all the child asset_scalar rows
							DocumentManager.Instance().GroupDefinition.RemoveGroupDefinitionRow(rows_to_delete[i]);
						}
						
						return_value = true;
					}
				}			

				return return_value;
			}

			public bool DeleteGroupDefinitionInDocument(string group_name)
			{
				// The result starts as the mirror's answer and becomes true if any document row
				// with that name is removed, so true means the group was removed from at least one
				// of the two places.
				bool return_value = DeleteGroupDefinition(group_name);		// Call function to delete group definition stucture in binary document maybe.

				Document.ConstraintsRow constraints_row = GetConstraintsRow();
				if ( constraints_row != null )
				{
					Document.GroupDefinitionsRow[] group_definitions_rows = constraints_row.GetGroupDefinitionsRows();
					
					// An empty container array makes index 0 throw; the outer catch swallows it
					// and the mirror's result is returned.
					try
					{
						Document.GroupDefinitionsRow group_definition_rows = group_definitions_rows[0] as Document.GroupDefinitionsRow;
						if (group_definition_rows != null)
						{
							// The child rows are fetched again on every pass, so each check sees
							// the set as it stands after earlier removals. Names are compared with
							// CompareTo, which is case-sensitive.
							for ( int i = 0; i < group_definition_rows.GetGroupDefinitionRows().Length; i++)
							{
								// A failure on one row is swallowed so the remaining rows are
								// still checked.
								try
								{
									if ( (group_definition_rows.GetGroupDefinitionRows()[i] as Document.GroupDefinitionRow).m_group_name.CompareTo(group_name) == 0)
									{
										Document.GroupDefinitionRow row_to_delete = group_definition_rows.GetGroupDefinitionRows()[i] as Document.GroupDefinitionRow;
										DocumentManager.Instance().GroupDefinition.RemoveGroupDefinitionRow( row_to_delete );
										return_value = true;
									}
								}
								catch (Exception)
								{

								}
							}
						}
					}
					catch (Exception)
					{
					}
				}
					
				return return_value;
			}
			
			// returns false if there are no group definitions
			public bool GetAllGroupDefinitionNamesFromDocument(ArrayList output)
			{
				bool return_value = false;
				
				Document.ConstraintsRow constraints_row = GetConstraintsRow();
				if ( constraints_row != null )
				{
					Document.GroupDefinitionsRow[] group_definitions_rows = constraints_row.GetGroupDefinitionsRows();

					if ( (group_definitions_rows.Length >= 1) && group_definitions_rows[0] != null)
					{
						Document.GroupDefinitionRow[] rows	= group_definitions_rows[0].GetGroupDefinitionRows();
						int num_rows = rows.Length;
						
						// Names are appended to output without clearing it first; null entries are
						// skipped, and only names actually added make the result true.
						for(int i = 0; i < num_rows; i++)
						{
							if (rows[i] != null)
							{
								output.Add ( rows[i].m_group_name );
								return_value = true;
							}						
						}
					}	
				}
					
				return return_value;
			}

			/// <summary>
			/// Reads names from the mirror rather than the document, appending to output. The list
			/// is fetched afresh for each index; an element that is not a GroupDefinitionRowStruct
			/// makes the name call throw, which sets the result to false while the loop carries on.
			/// </summary>
			public bool GetAllGroupDefinitionNames(ArrayList output)
			{
				bool return_value = true;
				for ( int i = 0; i < BinaryDocumentMirror.Instance().GetGroupDefinitionList().Count; i++)
				{
					try
					{
						output.Add( (BinaryDocumentMirror.Instance().GetGroupDefinitionList()[i] as BinaryDocumentMirror.GroupDefinitionRowStruct).GetGroupName() );
					}
					catch (Exception)
					{
						return_value = false;
					}
				}

				return return_value;
			}

			/// <summary>
			/// Lists a group's asset scalars from the document, then pads with zero scalars for
			/// instruments the group lacks. Example: instruments A, B, C in display order and one
			/// stored row for B with 0.5 give B 0.5, then A 0.0 and C 0.0. The result is true only
			/// if a stored row was found; padding alone keeps it false, and an unknown group leaves
			/// output untouched.
			/// </summary>
			public bool GetAssetScalars(ArrayList output, string group_name)
			{
				bool return_value = false;

				Document.GroupDefinitionRow group_definition_row = GetGroupDefinitionRow(group_name);
				if ( group_definition_row != null )
				{
					Document.AssetScalarRow[] rows = group_definition_row.GetAssetScalarRows();
					ArrayList scalars_in_doc = new ArrayList();

					for(int i = 0; i < rows.Length; i++)
					{
						if (rows[i] != null)
						{
							BinaryDocumentMirror.AssetScalarRowStruct struct1 = new BinaryDocumentMirror.AssetScalarRowStruct( rows[i].m_instrument_id, rows[i].m_scalar );							
							output.Add( struct1 );
							return_value = true;
							scalars_in_doc.Add( rows[i].m_instrument_id );
						}						
					}

					// Padding is skipped when the stored row count already reaches the instrument
					// count, or when there are no instruments.
					if ( rows.Length < DocumentNavigation.GetNumInstruments() && DocumentNavigation.GetNumInstruments() > 0)
					{
						// Display order positions run from 1 up to and including the instrument
						// count.
						for ( int n = 1; n <= DocumentNavigation.GetNumInstruments(); n ++)
						{														
							if ( scalars_in_doc.Contains( HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(n) ) == false) // add the assetscalars that are not in db
							{
								BinaryDocumentMirror.AssetScalarRowStruct struct1 = new BinaryDocumentMirror.AssetScalarRowStruct( HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(n), 0.0 );
								output.Add( struct1 );
							}								
						}
					}
				}
				
				return return_value;
			}

			/// <summary>
			/// Linear scan of the mirror list; with duplicate names the last match wins, and null
			/// means no group has that name.
			/// </summary>
			public BinaryDocumentMirror.GroupDefinitionRowStruct GetGroupDefinition(string group_name)
			{
				 BinaryDocumentMirror.GroupDefinitionRowStruct return_value = null;
				 
				 ArrayList all_group_definition_rows = BinaryDocumentMirror.Instance().GetGroupDefinitionList();

				 for (int i = 0; i < all_group_definition_rows.Count; i++)
				 {
					 BinaryDocumentMirror.GroupDefinitionRowStruct current_struct = all_group_definition_rows[i] as BinaryDocumentMirror.GroupDefinitionRowStruct;
					 if (current_struct.GetGroupName().CompareTo(group_name) == 0)
					 {
						 return_value = current_struct;
					 }					 
				 }

				 return return_value;
			}

			/// <summary>
			/// Rebuilds the mirror's group definitions from the document: the list is cleared, then
			/// each non-null definition under the first container is added with its display row (-1
			/// when null), followed by its asset scalars.
			/// </summary>
			public bool LoadGroupDefinitionFromDocument()
			{
				BinaryDocumentMirror.Instance().ClearAllGroupDefinitions();

				Document.ConstraintsRow constraints_row = GetConstraintsRow();
				if ( constraints_row != null )
				{
					Document.GroupDefinitionsRow[] group_definitions_rows = constraints_row.GetGroupDefinitionsRows();
					if ( (group_definitions_rows.Length >= 1) && group_definitions_rows[0] != null)
					{
						Document.GroupDefinitionRow[] rows = group_definitions_rows[0].GetGroupDefinitionRows();
						int num_rows = rows.Length;
						for(int i = 0; i < num_rows; i++)
						{
							if (rows[i] != null)
							{
								int this_display_row = -1;
								if (!rows[i].Ism_display_rowNull() )
								{
									this_display_row = (int) rows[i].m_display_row;
								}

								BinaryDocumentMirror.Instance().AddGroupDefinition( rows[i].m_group_name,  rows[i].m_group_type, this_display_row );								

								Document.AssetScalarRow[] asset_scalar_rows = rows[i].GetAssetScalarRows();
				
								BinaryDocumentMirror.Instance().ClearAssetScalars( rows[i].m_group_name, rows[i].m_group_type ); // clear out all asset scalars for this group definition.
								for(int j = 0; j < asset_scalar_rows.Length; j++)
								{
									double this_asset_scalar = double.NaN; // use NaN to indicate user did not enter an asset scalar value.
									if (!asset_scalar_rows[j].Ism_scalarNull() )
									{
										this_asset_scalar = asset_scalar_rows[j].m_scalar;
									}

									BinaryDocumentMirror.Instance().AddAssetScalar( rows[i].m_group_name, rows[i].m_group_type, asset_scalar_rows[j].m_instrument_id, this_asset_scalar); 
								}
							}
						}
					}
				}

				return false;
			}

			public bool RefreshNonCustomGroupDefinitions()
			{
				return true;
			}
			#endregion

			#region Load/Set Group Constraints from document

			public bool SetAllGroupConstraintsToDocument()
			{
				return SetGroupConstraints( BinaryDocumentMirror.Instance().GetGroupConstraintList() );
			}
			
			/// <summary>
			/// Clears the mirror's group constraints, then rebuilds them from the first
			/// GroupConstraints container. Returns true whenever the cached constraints row exists,
			/// even if nothing was loaded.
			/// </summary>
			public bool LoadGroupConstraintsFromDocument()
			{
				bool return_value = false;

				BinaryDocumentMirror.Instance().ClearAllGroupConstraints();				

				Document.ConstraintsRow constraints_row = Instance().GetConstraintsRow();
				if ( constraints_row != null )
				{
					Document.GroupConstraintsRow[] group_constraints = constraints_row.GetGroupConstraintsRows();
					// Only the first GroupConstraints row is read. If that array is empty,
					// nothing is loaded.
					if ( group_constraints.Length >= 1 && group_constraints[0] != null )
					{
						Document.GroupConstraintRow[] rows = group_constraints[0].GetGroupConstraintRows();

						for (int i = 0; i < rows.Length; i++)
						{														
							Document.GroupRow[] group_rows		= rows[i].GetGroupRows();							
							bool is_enabled															= rows[i].m_enabled;
																					
							CONSTRAINT_TYPES constraint_type														= Instance().StringToConstraintType( rows[i].m_group_constraint_type );
							QP_DLL_OPERATORS op																		= Instance().StringToQPDllOperator( rows[i].m_operator );
							// A null right-hand side loads as NaN and a null display row as -1,
							// the same markers the other loaders use.
							double rhs																				= double.NaN;
							if ( !rows[i].Ism_rhsNull() )
							{
								rhs																				= rows[i].m_rhs;
							}
							int display_row																		= -1;
							if (!rows[i].Ism_display_rowNull() )
							{
								display_row																		= (int) rows[i].m_display_row;
							}

							int num_rows																		= group_rows.Length;

							// Now, determin which one is the body element, and which is the custom element
							string body_name																= null;
							string custom_name																= null;
							// A group row with id 1 supplies the body name and one with id 2 the
							// custom name, each only when its name is not null. Other ids are
							// ignored, a later row with the same id overwrites an earlier one, and
							// a role with no row stays null when passed to the mirror.
							for(int j = 0; j < num_rows; j++)
							{
								// Body Element
								int this_group_id																= (int) group_rows[j].m_group_id;
								if ( this_group_id == 1 && !group_rows[j].Ism_group_definition_nameNull() )
								{										
									body_name																	= group_rows[j].m_group_definition_name;
								}
								else if ( this_group_id == 2 && !group_rows[j].Ism_group_definition_nameNull() )
								{																						
									custom_name																	= group_rows[j].m_group_definition_name;
								}
							}							
							BinaryDocumentMirror.Instance().AddGroupConstraint( body_name, custom_name, constraint_type, op, rhs, display_row, is_enabled ); // add it to the constraint list
						}
					}
					return_value = true;
				}

				return return_value;
			}
			#endregion

			// Remove all constraints in the constraint document (this is used on a reopen or new doc)
			public bool DeleteAllConstraintRows()
			{
				// Deletes every portfolio, asset and group constraint container under the cached
				// row; group definitions are not touched. Returns false only when the cached row
				// is null.
				bool return_value = false;

				Document.ConstraintsRow constraints_document = GetConstraintsRow();
				if ( constraints_document != null )
				{
					// Clear portfolio constraints.
					Document.PortfolioConstraintsRow[] portfolio_constraints_rows = constraints_document.GetPortfolioConstraintsRows();
					if ( portfolio_constraints_rows.Length > 0 )
					{						
						for (int i = 0; i < portfolio_constraints_rows.Length; i++)
						{
							portfolio_constraints_rows[i].Delete();
						}
					}

					// Clear asset constraints.
					Document.AssetConstraintsRow[] asset_constraints_rows = constraints_document.GetAssetConstraintsRows();
					if ( asset_constraints_rows.Length > 0 )
					{						
						for (int i = 0; i < asset_constraints_rows.Length; i++)
						{
							asset_constraints_rows[i].Delete();
						}
					}

					// Clear Group Constraints.
					Document.GroupConstraintsRow[] group_constraints_rows = constraints_document.GetGroupConstraintsRows();
					if ( group_constraints_rows.Length > 0 )
					{						
						for (int i = 0; i < group_constraints_rows.Length; i++)
						{
							group_constraints_rows[i].Delete();
						}
					}					
					return_value = true;
				}

				return return_value;
			}

			// A function to check to make sure all data is compatable
			public bool ValidateConstraints()
			{
				// Ids of all current instruments; constraint data naming any other id is pruned
				// below.
				ArrayList ids_in_doc = new ArrayList( DocumentNavigation.GetNumInstruments() );
				Document.InstrumentRow[] rows = DocumentNavigation.GetInstrumentRows();

				for (int i = 0; i < DocumentNavigation.GetNumInstruments(); i++)
				{ 
					ids_in_doc.Add( rows[i].m_instrument_id );
				}

				// Read from the document rather than the cached field. It must not be null,
				// because it is used outside every try block.
				Document.ConstraintsRow doc_constraints = GetConstraintsRowFromDocument();

				// check group definitions
				ArrayList bad_group_definition_rows = new ArrayList();
				Document.GroupDefinitionsRow[] group_definitions_rows = doc_constraints.GetGroupDefinitionsRows();

				if( group_definitions_rows != null)
				{
					// Each section has its own try block, so an empty container array or any other
					// exception skips only that section and the later checks still run.
					try
					{
						Document.GroupDefinitionRow[] group_definition_rows = group_definitions_rows[0].GetGroupDefinitionRows();

						for ( int i = 0; i < group_definition_rows.Length; i ++)
						{
							string group_name = group_definition_rows[i].m_group_name;
							// get each asset scalar row
							Document.AssetScalarRow[] asset_scalar_rows = group_definition_rows[i].GetAssetScalarRows();
							for ( int j = 0; j< asset_scalar_rows.Length; j++)
							{
								string current_instrument_id = asset_scalar_rows[j].m_instrument_id;
								// For a scalar on a missing instrument, a nonzero value marks the
								// whole group bad, and the name may be recorded more than once,
								// while a zero value only deletes that scalar row. Example: group
								// G with scalar 0 on a removed id keeps G; with 0.3 on it, G is
								// deleted.
								if( !ids_in_doc.Contains(current_instrument_id))
								{									
									if ( asset_scalar_rows[j].m_scalar != 0 )
									{
										bad_group_definition_rows.Add( group_name );
									}
									else
									{
										asset_scalar_rows[j].Delete();
									}
								}
							}
						}
						for( int k= 0; k<bad_group_definition_rows.Count; k++)
						{
							// Bad groups are removed from both the mirror and the document; a
							// repeated name finds nothing the second time.
							DeleteGroupDefinitionInDocument(bad_group_definition_rows[k].ToString());
						}
					}
					catch(Exception)
					{

					}
				}

				// check asset constraints
				Document.AssetConstraintsRow[] asset_constraint_documents = doc_constraints.GetAssetConstraintsRows();
				if (asset_constraint_documents != null)
				{
					try
					{
						Document.AssetConstraintRow[] asset_constraint_rows = asset_constraint_documents[0].GetAssetConstraintRows();
						ArrayList ac_rows_to_fix = new ArrayList();

						for ( int i = 0; i < asset_constraint_rows.Length; i ++)
						{
							// Positions are collected first and then deleted from the same
							// snapshot array, so each index refers to the array as it was read
							// before any deletion.
							if( !ids_in_doc.Contains(asset_constraint_rows[i].m_instrument_id) && !ac_rows_to_fix.Contains(i))
							{
								ac_rows_to_fix.Add(i);
							}
						}

						for ( int i = 0; i < ac_rows_to_fix.Count; i ++)
						{
							asset_constraint_rows[Convert.ToInt32(ac_rows_to_fix[i])].Delete();
						}
					}
					catch(Exception)
					{

					}
				}

				// check group constraints
				ArrayList names_in_doc = new ArrayList();
				GetAllGroupDefinitionNames(names_in_doc);

				Document.GroupConstraintsRow[] group_constraint_documents = doc_constraints.GetGroupConstraintsRows();
				if (group_constraint_documents != null)
				{
					try
					{
						Document.GroupConstraintRow[] group_constraint_rows = group_constraint_documents[0].GetGroupConstraintRows();
						ArrayList gc_rows_to_fix = new ArrayList();

						for (int i = 0; i < group_constraint_rows.Length; i ++)
						{
							Document.GroupRow[] group_rows = group_constraint_rows[i].GetGroupRows();							
							// check that the group's body element is in the list of group definitions.
							for ( int j = 0; j < group_rows.Length ; j++)
							{
								// A group constraint is removed when any of its group rows names a
								// group deleted above, whether in the body or the custom role.
								if ( bad_group_definition_rows.Contains(group_rows[j].m_group_definition_name) && !gc_rows_to_fix.Contains(i))
								{
									gc_rows_to_fix.Add(i); 
								}
							}
						}
						for (int i = 0; i < gc_rows_to_fix.Count; i ++)
						{
							int row_number = Convert.ToInt32(gc_rows_to_fix[i]);
							// The constraint's group rows are deleted first, then the constraint
							// row itself.
							Document.GroupRow[] groups_to_delete = group_constraint_rows[row_number].GetGroupRows();
							int len = groups_to_delete.Length;
							for ( int j = 0; j < len; j++)
							{
								groups_to_delete[j].Delete();
							}
							group_constraint_rows[row_number].Delete();
						}
					}
					catch(Exception)
					{

					}
				}
				// Always returns true; failures inside the sections are swallowed.
				return true;
			}

			#region Save all constraints to document

			public bool SaveAllConstraintsToDocument()
			{
				// Writes portfolio constraints, asset constraints, group definitions and group
				// constraints in that order; && stops at the first step that returns false and
				// leaves the later steps unrun.
				if ( SetPortfolioConstraintsToDocument() &&		 
					SetAssetConstraintsToDocument() &&
					SetGroupDefinitionsToDocument() &&
					SetAllGroupConstraintsToDocument())  
				{
					return true;										
				}
				return false;
			}
			#endregion

			#region Conversions between enums, constants and strings
			/// <summary>
			/// Maps EQ, LEEQ and LGEQ to "==", "&lt;=" and "&gt;="; any other value yields null.
			/// </summary>
			public string QPDllOperatorToString(QP_DLL_OPERATORS op)
			{
				string return_value = null;

				if (op == QP_DLL_OPERATORS.EQ)
				{
					return_value = "==";
				}				
				else if (op == QP_DLL_OPERATORS.LEEQ)
				{
					return_value ="<=";
				}
				else if (op == QP_DLL_OPERATORS.LGEQ)
				{
					return_value =">=";
				}
				return return_value;
			}

			public QP_DLL_OPERATORS StringToQPDllOperator(string op)
			{
				// Accepts either the enum name or the symbol for the two inequalities. Everything
				// else, including "==", "EQ" and unknown text, becomes EQ, so "==" from
				// QPDllOperatorToString reads back as EQ. The input must not be null, since
				// CompareTo is called on it.
				QP_DLL_OPERATORS return_value;

				if (op.CompareTo("LEEQ") == 0 || op.CompareTo("<=") == 0)
				{
					return_value = QP_DLL_OPERATORS.LEEQ;
				}				
				else if (op.CompareTo("LGEQ") == 0 || op.CompareTo(">=") == 0)
				{
					return_value = QP_DLL_OPERATORS.LGEQ;
				}
				else
				{	
					return_value = QP_DLL_OPERATORS.EQ;
				}				
				return return_value;
			}

			public CONSTRAINT_TYPES StringToConstraintType(string constraint_type)
			{
				// Matching is exact and case-sensitive. Both spaced and unspaced tracking error
				// names are accepted, and unknown text gives NONE. Example: "Tracking Error 2" and
				// "TrackingError2" both give TrackingError2, while "weight" gives NONE. The input
				// must not be null.
				CONSTRAINT_TYPES return_value;

				if (constraint_type.CompareTo("Return") == 0)
				{
					return_value = CONSTRAINT_TYPES.Return;
				}
				else if (constraint_type.CompareTo("Beta") == 0)
				{
					return_value = CONSTRAINT_TYPES.Beta;
				}
				else if (constraint_type.CompareTo("Duration") == 0)
				{
					return_value = CONSTRAINT_TYPES.Duration;
				}
				else if (constraint_type.CompareTo("Weight") == 0)
				{
					return_value = CONSTRAINT_TYPES.Weight;
				}
				else if (constraint_type.CompareTo("Ratio") == 0)
				{
					return_value = CONSTRAINT_TYPES.Ratio;
				}
				else if (constraint_type.CompareTo("Risk") == 0)
				{
					return_value = CONSTRAINT_TYPES.Risk;
				}
				else if (constraint_type.CompareTo("Tracking Error") == 0 || constraint_type.CompareTo("TrackingError") ==0 )
				{
					return_value = CONSTRAINT_TYPES.TrackingError;
				}
				else if (constraint_type.CompareTo("Tracking Error 2") == 0 || constraint_type.CompareTo("TrackingError2") ==0)
				{
					return_value = CONSTRAINT_TYPES.TrackingError2;
				}
				else
				{
					return_value =  CONSTRAINT_TYPES.NONE;
				}

				return return_value;
			}

			public string ConstraintTypeToString(CONSTRAINT_TYPES constraint_type)
			{
				// Writes the spaced tracking error names, which StringToConstraintType reads back
				// to the same value. Any other value, NONE included, gives "None", which reads
				// back as NONE through that method's fallback.
				string return_value;

				if (constraint_type == CONSTRAINT_TYPES.Return)
				{
					return_value = "Return";
				}
				else if (constraint_type == CONSTRAINT_TYPES.Duration)
				{
					return_value = "Duration";
				}
				else if (constraint_type == CONSTRAINT_TYPES.Weight)
				{
					return_value = "Weight";
				}
				else if (constraint_type == CONSTRAINT_TYPES.Ratio)
				{
					return_value = "Ratio";
				}
				else if (constraint_type == CONSTRAINT_TYPES.Beta)
				{
					return_value = "Beta";
				}					
				else if (constraint_type == CONSTRAINT_TYPES.Risk)
				{
					return_value = "Risk";
				}
				else if (constraint_type == CONSTRAINT_TYPES.TrackingError)
				{
					return_value = "Tracking Error";
				}
				else if (constraint_type == CONSTRAINT_TYPES.TrackingError2)
				{
					return_value = "Tracking Error 2";
				}
				else
				{
					return_value = "None";
				}						
				return return_value;
			}
			#endregion

		#region StructureChanged() callbacks
		/// <summary>
		/// Refreshes both weight matrices, caches the document's constraints row, then reloads the
		/// mirror lists. The cache must be set before the Load calls, because they read it through
		/// GetConstraintsRow.
		/// </summary>
		public override void OnNewDocOpen()
		{
			// 1: Load Max/Min Weights matrix's into document.
			RefreshActiveMinWeightsMatrix();
			RefreshActiveMaxWeightsMatrix();

			m_constraints_row = GetConstraintsRowFromDocument();

			// 2: Load Other Constraints.
			LoadPortfolioConstraintsFromDocument();
			LoadAssetConstraintsFromDocument();
			LoadGroupConstraintsFromDocument();
			LoadGroupDefinitionFromDocument();
		}

		/// <summary>
		/// Only the weight matrices are refreshed; the constraint lists are not reloaded.
		/// </summary>
		public override void OnDisplayOrderChange()
		{			
			//1: Refreshe Max/Min using the new display order
			RefreshActiveMaxWeightsMatrix();
			RefreshActiveMinWeightsMatrix();		
		}

		/// <summary>
		/// Calls CreateDefaultMinMax first, then ValidateConstraints prunes group scalars, asset
		/// constraints and group constraints that refer to removed instruments.
		/// </summary>
		public override void OnInstrumentsChange()
		{
			// 1: Resize Max/Min Weights matrix's
			CreateDefaultMinMax();

			ValidateConstraints();
		}

		/// <summary>
		/// This handler and every one after it have empty bodies, so those notifications cause no
		/// work in this class.
		/// </summary>
		public override void OnAssetTypeIndicatorChange()
		{
		}

		public override void OnSelectedHistoricalReturnsChange()
		{			
		}

		public override void OnCompleteHistoricalReturnsChange()
		{
		}

		public override void OnTimeSeriesDateListChange()
		{
		}

		public override void OnExpectedReturnsChange()
		{
		}

		public override void OnExpectedRisksChange()
		{
		}

		public override void OnCorrelationChange()
		{
		}

		public override void OnCurrentWeightsChange()
		{
		}

		public override void OnBenchmark1WeightsChange()
		{
		}

		public override void OnBenchmark2WeightsChange()
		{
		}

		public override void OnTransactionCostsChange()
		{
		}

		/// <summary>
		/// Because this body is empty, the event that RefreshActiveMaxWeightsMatrix raises causes
		/// no further work here.
		/// </summary>
		public override void OnMaxWeightsChange()
		{
		}

		public override void OnMinWeightsChange()
		{
		}
		#endregion
	}
}
