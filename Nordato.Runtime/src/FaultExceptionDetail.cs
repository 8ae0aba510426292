namespace Nordato.Runtime
{
	/// <summary>
	/// Defines error details returned from fault contracts.
	/// </summary>
	public class FaultExceptionDetail
	{
		/// <summary>
		/// Gets or sets the error message.
		/// </summary>
		/// <value>The error message.</value>
		public string ErrorMessage { get; set; }

		/// <summary>
		/// Gets or sets the type of the exception.
		/// </summary>
		/// <value>The type of the exception.</value>
		public string ExceptionType { get; set; }
	}
}
