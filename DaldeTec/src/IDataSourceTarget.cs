/*
 * Contract a control implements so ColumnDataSourceHelper can read its member paths and hand it
 * typed value arrays, one per path, for full loads and for index-based adds, removals and updates.
 */
using System;
using System.Collections.Generic;

namespace DaldeTec
{
	internal interface IDataSourceTarget
	{

		string[] GetMemberPaths();
		bool[] GetPopulatedPaths();
		MemberPathType[] GetPathTypes();
		void AddItems(List<System.Array> vals, int p);
		void RemoveItems(List<System.Array> vals, int p);
		void UpdateItem(List<System.Array> newItemValues, int index);
		void AssignDataSource();
		void PopulateDataSource(List<System.Array> vals);
		int GetItemIndex(object item);
	}
}
