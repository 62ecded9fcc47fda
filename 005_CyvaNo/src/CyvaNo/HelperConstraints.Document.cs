using System;
using System.Collections;
using System.Data;

namespace CyvaNo
{
	/// <summary>
	/// Constraints between the mirror and the document. The weight bounds are kept in the
	/// document's WBConstraint rows (instrument id, minimum, maximum); an instrument without a row
	/// gets the bounds 0 and 1 (long only, no leverage).
	/// </summary>
	public partial class HelperConstraints
	{
		public Document.ConstraintsRow GetConstraintsRowFromDocument()
		{
			Document.OptimizationRow config = HelperOptimization.Instance().GetOptimizationConfig();
			DataRow[] rows = (config == null) ? new DataRow[0] : config.GetChildRows("Optimization_Constraints");
			return (rows.Length > 0) ? (Document.ConstraintsRow)rows[0] : null;
		}

		/// <summary>
		/// The document's group definition of that name, null when there is none.
		/// </summary>
		public Document.GroupDefinitionRow GetGroupDefinitionRow(string group_name)
		{
			Document.ConstraintsRow constraints_row = GetConstraintsRow();
			Document.GroupDefinitionsRow[] parents = (constraints_row == null) ? new Document.GroupDefinitionsRow[0] : constraints_row.GetGroupDefinitionsRows();
			for( int p = 0; p < parents.Length; p++ )
			{
				Document.GroupDefinitionRow[] rows = parents[p].GetGroupDefinitionRows();
				for( int i = 0; i < rows.Length; i++ )
				{
					if( rows[i].m_group_name == group_name )
						return rows[i];
				}
			}
			return null;
		}

		// The single child row of the constraints row in relation, created when missing.
		private DataRow GetSectionRow(string relation, string table)
		{
			Document.ConstraintsRow constraints_row = GetConstraintsRow();
			if( constraints_row == null )
				return null;
			DataRow[] rows = constraints_row.GetChildRows(relation);
			if( rows.Length > 0 )
				return rows[0];
			DataTable section = DocumentManager.Instance().Tables[table];
			DataRow row = section.NewRow();
			row.SetParentRow(constraints_row, DocumentManager.Instance().Relations[relation]);
			section.Rows.Add(row);
			return row;
		}

		// Drops the rows under the section and returns the section row.
		private DataRow ClearSection(string relation, string table, string child_relation)
		{
			DataRow section = GetSectionRow(relation, table);
			if( section != null )
			{
				DataRow[] rows = section.GetChildRows(child_relation);
				for( int i = 0; i < rows.Length; i++ )
				{
					DataRow[] groups = rows[i].Table.ChildRelations.Contains("GroupConstraint_Group") ? rows[i].GetChildRows("GroupConstraint_Group") : new DataRow[0];
					for( int g = 0; g < groups.Length; g++ )
						groups[g].Table.Rows.Remove(groups[g]);
					rows[i].Table.Rows.Remove(rows[i]);
				}
			}
			return section;
		}

		private DataRow NewChildRow(DataRow parent, string relation, string table)
		{
			DataRow row = DocumentManager.Instance().Tables[table].NewRow();
			row.SetParentRow(parent, DocumentManager.Instance().Relations[relation]);
			return row;
		}

		private void SetCommonColumns(DataRow row, BinaryDocumentMirror.ConstraintRowStruct constraint)
		{
			row["m_display_row"] = (long)constraint.GetDisplayRow();
			row["m_enabled"] = constraint.GetIsEnabled();
			row["m_operator"] = QPDllOperatorToString(constraint.GetOperator());
			if( double.IsNaN(constraint.GetRHSValue()) )
				row["m_rhs"] = DBNull.Value;
			else
				row["m_rhs"] = constraint.GetRHSValue();
		}

		public bool SetPortfolioConstraints(ArrayList constraints)
		{
			DataRow section = ClearSection("Constraints_PortfolioConstraints", "PortfolioConstraints", "PortfolioConstraints_PortfolioConstraint");
			if( section == null )
				return false;
			foreach( BinaryDocumentMirror.PortfolioConstraintRowStruct constraint in constraints )
			{
				DataRow row = NewChildRow(section, "PortfolioConstraints_PortfolioConstraint", "PortfolioConstraint");
				SetCommonColumns(row, constraint);
				row["m_portfolio_constraint_type"] = ConstraintTypeToString(constraint.GetType());
				row.Table.Rows.Add(row);
			}
			return true;
		}

		public bool SetAssetConstraints(ArrayList constraints)
		{
			DataRow section = ClearSection("Constraints_AssetConstraints", "AssetConstraints", "AssetConstraints_AssetConstraint");
			if( section == null )
				return false;
			foreach( BinaryDocumentMirror.AssetConstraintRowStruct constraint in constraints )
			{
				DataRow row = NewChildRow(section, "AssetConstraints_AssetConstraint", "AssetConstraint");
				SetCommonColumns(row, constraint);
				row["m_asset_constraint_type"] = ConstraintTypeToString(constraint.GetType());
				row["m_instrument_id"] = constraint.GetInstrumentId();
				row.Table.Rows.Add(row);
			}
			return true;
		}

		/// <summary>
		/// Each group constraint gets a Group row with id 1 for its body group and, when it has
		/// one, id 2 for the second group (as LoadGroupConstraintsFromDocument reads them).
		/// </summary>
		public bool SetGroupConstraints(ArrayList constraints)
		{
			DataRow section = ClearSection("Constraints_GroupConstraints", "GroupConstraints", "GroupConstraints_GroupConstraint");
			if( section == null )
				return false;
			foreach( BinaryDocumentMirror.GroupConstraintRowStruct constraint in constraints )
			{
				DataRow row = NewChildRow(section, "GroupConstraints_GroupConstraint", "GroupConstraint");
				SetCommonColumns(row, constraint);
				row["m_group_constraint_type"] = ConstraintTypeToString(constraint.GetType());
				row.Table.Rows.Add(row);
				string[] names = { constraint.GetGroupName1(), constraint.GetGroupName2() };
				for( int g = 0; g < names.Length; g++ )
				{
					if( names[g] == null )
						continue;
					DataRow group = NewChildRow(row, "GroupConstraint_Group", "Group");
					group["m_group_definition_name"] = names[g];
					group["m_group_id"] = (long)(g + 1);
					group.Table.Rows.Add(group);
				}
			}
			return true;
		}

		#region Weight bounds

		// The bound (m_min_weight or m_max_weight) of each instrument in display order, from the WBConstraint rows.
		private double[] ReadBounds(string column, double default_value)
		{
			int n = DocumentNavigation.GetNumInstruments();
			double[] bounds = new double[n];
			for( int i = 0; i < n; i++ )
				bounds[i] = default_value;
			// Read from the document itself: OnNewDocOpen refreshes the bounds before it caches the
			// new document's constraints row.
			Document.ConstraintsRow constraints_row = GetConstraintsRowFromDocument();
			DataRow[] sections = (constraints_row == null) ? new DataRow[0] : constraints_row.GetChildRows("Constraints_WeightsBounds");
			DataRow[] rows = (sections.Length == 0) ? new DataRow[0] : sections[0].GetChildRows("WeightsBounds_WBConstraint");
			for( int r = 0; r < rows.Length; r++ )
			{
				if( rows[r].IsNull(column) )
					continue;
				int order = HelperPortfolioConstruction.Instance().GetDisplayOrderByAssetId(rows[r]["m_instrument_id"].ToString());
				if( order >= 1 && order <= n )
					bounds[order - 1] = Convert.ToDouble(rows[r][column]);
			}
			return bounds;
		}

		private static unsafe mwArray ToMatrix(double[] values)
		{
			mwArray matrix = new mwArray();
			matrix.m_pr = Library.NativeMethods.mclGetEmptyArray();
			HelperOptimization.WriteVector(&matrix, values);
			return matrix;
		}

		public bool RefreshActiveMinWeightsMatrix()
		{
			mwArray min_weights = ToMatrix(ReadBounds("m_min_weight", 0.0));
			return RefreshActiveMinWeightsMatrix(ref min_weights);
		}

		public bool RefreshActiveMaxWeightsMatrix()
		{
			mwArray max_weights = ToMatrix(ReadBounds("m_max_weight", 1.0));
			return RefreshActiveMaxWeightsMatrix(ref max_weights);
		}

		/// <summary>
		/// Gives every instrument of the new instrument list the bounds 0 and 1.
		/// </summary>
		public bool CreateDefaultMinMax()
		{
			int n = DocumentNavigation.GetNumInstruments();
			double[] min = new double[n];
			double[] max = new double[n];
			for( int i = 0; i < n; i++ )
				max[i] = 1.0;
			mwArray min_weights = ToMatrix(min);
			mwArray max_weights = ToMatrix(max);
			RefreshActiveMinWeightsMatrix(ref min_weights);
			return RefreshActiveMaxWeightsMatrix(ref max_weights);
		}

		// Writes the mirror's bounds to the WBConstraint rows, one per instrument.
		private unsafe bool SetWeightsBoundsToDocument()
		{
			DataRow section = ClearSection("Constraints_WeightsBounds", "WeightsBounds", "WeightsBounds_WBConstraint");
			if( section == null )
				return false;
			DataTable table = DocumentManager.Instance().Tables["WBConstraint"];
			mwArray bound = new mwArray();
			bound.m_pr = Library.NativeMethods.mclGetEmptyArray();
			double[] min = GetMinWeightsAsMatrix(ref bound) ? HelperOptimization.ReadVector(&bound) : new double[0];
			double[] max = GetMaxWeightsAsMatrix(ref bound) ? HelperOptimization.ReadVector(&bound) : new double[0];
			for( int i = 0; i < min.Length && i < max.Length; i++ )
			{
				DataRow row = NewChildRow(section, "WeightsBounds_WBConstraint", "WBConstraint");
				row["m_instrument_id"] = HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(i + 1);
				row["m_min_weight"] = min[i];
				row["m_max_weight"] = max[i];
				table.Rows.Add(row);
			}
			return true;
		}

		#endregion

		public override void OnDocClose()
		{
			// The mirror's constraints and bounds go back to the document before it is saved.
			if( GetConstraintsRow() != null )
			{
				SetWeightsBoundsToDocument();
				SaveAllConstraintsToDocument();
			}
		}
	}
}
