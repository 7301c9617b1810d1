namespace TelraTia.Swrve
{
	/// <summary>
	/// The client of the company's data server, which tells the country the player connects from.
	/// No data server is reached here: nothing makes the client, and it knows no country.
	/// </summary>
	public class DataServerClient : SingletonComponent<DataServerClient>
	{
		private string m_ClientCountryCode = string.Empty;

		public string ClientCountryCode
		{
			get { return m_ClientCountryCode; }
		}
	}
}
