namespace SelbeRio.Interface
{
	/// <summary>
	/// The result a game passes to die.
	/// </summary>
	public enum ResultID
	{
		Lost = 0,
		Won = 1
	}
}
