namespace Nordato.Common.Logging
{
	/// <summary>
	/// Adds no members to ILogger; only the type tells it apart.
	/// </summary>
	public interface IDefaultLogger : ILogger
	{
	}
}
