	/// <summary>
	/// Holds one animation command row: a name key and its command text.
	/// </summary>
	public class AniCommandData
	{
		public string mName;
		public string mCommand;
}
