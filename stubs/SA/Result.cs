// Stand-in for Stan's Assets common models (SA.Common.Models.Result, Error): the outcome of a plugin call.
// Every call here succeeds, so no Error is ever made.
namespace SA.Common.Models
{
	public class Error
	{
		public string Message { get; }
	}

	public class Result
	{
		public Error Error { get; }
		public bool IsSucceeded => Error == null;
	}
}
