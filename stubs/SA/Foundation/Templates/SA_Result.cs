// Stand-in for the mobile services plug-in: SA_Result and SA_Error, the outcome every service callback gets.
namespace SA.Foundation.Templates {
	public class SA_Error {
		public SA_Error(int code, string message) {
			Code = code;
			Message = message;
		}

		public int Code { get; }
		public string Message { get; }
		public string FullMessage => Code + "::" + Message;
	}

	public class SA_Result {
		public SA_Result() { }
		public SA_Result(SA_Error error) { Error = error; }

		public SA_Error Error { get; }
		public bool IsSucceeded => Error == null;
	}
}
