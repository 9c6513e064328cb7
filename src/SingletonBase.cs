using System;

namespace DotNet.Utils {
	/// <summary>
	/// Holds one instance per T, made lazily and thread-safely through T's private parameterless
	/// constructor.
	/// </summary>
	public abstract class SingletonBase<T> where T : class {
		private static readonly Lazy<T> _instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));

		public static T Instance {
			get {
				return _instance.Value;
			}
		}
	}
}
