using System;

namespace Nordato.Common.Threading
{
	/// <summary>
	/// Behaviour on nested or concurrent calls is left to implementations.
	/// </summary>
	public interface IActionReentrancyGuard
	{
		void Invoke(Action action);
	}
}
