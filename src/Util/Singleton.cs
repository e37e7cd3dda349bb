/*
 * Lazily creates one instance of T per closed type on first access to Instance, through T's
 * non-public parameterless constructor, which T must declare because this lookup does not find a
 * public one.
 */
using System;
using System.Reflection;

namespace Util
{
    public class Singleton<T> where T : class
    {
        private static T _instance;

        private static T CreateInstance()
        {
            ConstructorInfo constructor = typeof(T).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[ 0 ], new ParameterModifier[ 0 ]);
            return (T)constructor.Invoke(null);
        }

        public static T Instance => _instance ?? (_instance = CreateInstance());
        protected Singleton() { }
    }
}
