// Stand-in for the mobile services plug-in: SA_ScriptableSingleton, the settings asset of a service.
// Unity would load the asset; here the instance is made on first use and the host fills it.
namespace SA.Foundation.Patterns {
	public abstract class SA_ScriptableSingleton<T> where T : SA_ScriptableSingleton<T>, new() {
		static T s_instance;

		public static T Instance => s_instance ??= new T();

		internal static void ResetStandIn() { s_instance = null; }
	}
}
