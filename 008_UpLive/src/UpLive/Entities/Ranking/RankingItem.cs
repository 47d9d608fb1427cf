namespace UpLive.Entities.Ranking
{
	public class RankingItem
	{
		/// <summary>
		/// Has no setter, so Name only changes through reflection or a subclass.
		/// </summary>
		public string Name { get; }
	}
}
