/*
 * Parses a response made of fixed-size items. Parse divides the data into BytesPerItem slices, has
 * the subclass allocate its array, turn each slice into an object and store it at that item's
 * index. ToString prints the array through Statuses.
 */
using System.Collections.Generic;

namespace TORDABEX.CalviLia.Communications.Protocol.ResponseEntities
{
	internal abstract class CollectionResponseBase : CommandResponseBase
	{
		#region internal methods

		internal override void Parse(List<byte> data)
		{
			// Integer division drops a trailing partial item, e.g. 17 bytes at 8 per item give 2
			// items; empty data gives an empty array.
			var iCount = data.Count / BytesPerItem;
			InitializeCollection(iCount);

			for (int iCounter = 0; iCounter < iCount; iCounter++)
			{
				// Item 2 with 8 bytes per item starts at 2 * 8 + 1 = 17.
				var firstIndex = iCounter * BytesPerItem + 1;
				var itemBytes = CommunicationUtils.GetBytes(data, firstIndex, BytesPerItem);
				var item = FillFields(itemBytes);
				Add(iCounter, item);
			}
		}
		
		#endregion internal methods

		#region public methods

		public override string ToString()
		{
			if (this.Statuses == null || this.Statuses.Length == 0)
				return "[]";

			var result = "";

			for (int i = 0; i < this.Statuses.Length; i++)
			{
				var item = this.Statuses[i];

				if (item == null)
					result += string.Format("Item{0}: [null]\n", i);
				else
					result += string.Format("Item{0}: [{1}]\n", i, item);
			}

			return result;
		}
		
		#endregion public methods

		#region properties

		protected abstract int BytesPerItem	{ get; }

		internal abstract object[] Statuses { get; }
		
		#endregion properties
	
	
		#region protected methods
		
		protected abstract void InitializeCollection(int itemsCount);

		protected abstract object FillFields(List<byte> bytes);

		protected abstract void Add(int i, object item);
		
		#endregion protected methods
	}
}
