/*
 * Reduces a RankingItem to its name plus one integer property, chosen by name through reflection.
 */
using System.Reflection;

namespace UpLive.Entities.Ranking
{
	public class RankingListItem
	{
		private string _name;

		public string Name { get => _name; set => _name = value; }
		public int Amount { get; set; }

		public static RankingListItem GetItem(RankingItem item, string propertyName)
		{
			var returnValue = new RankingListItem() { Name = item.Name };
			var property = typeof(RankingItem).GetRuntimeProperty(propertyName);
			int amount = 0;
			var amountString = property?.GetValue(item)?.ToString();
			// An unknown property name, a null value or text that does not parse leaves Amount at
			// 0.
			int.TryParse(amountString, out amount);
			returnValue.Amount = amount;
			return returnValue;
		}
	}
}
