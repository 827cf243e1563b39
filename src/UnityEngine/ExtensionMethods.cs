/*
 * Adds an Invoke overload that calls a public method with one argument after a delay, through a
 * coroutine and reflection, plus a helper that names a type's first property.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
public static class ExtensionMethods
 {
    public static void Invoke(this MonoBehaviour behaviour, string method, object options, float delay)
     {
        behaviour.StartCoroutine(_invoke(behaviour, method, delay, options));
    }
    static IEnumerator _invoke(this MonoBehaviour behaviour, string method, float delay, object options)
     {
        // With a delay of 0 or less no wait is yielded, so the call happens inside StartCoroutine
        // itself.
        if (delay > 0) yield return new WaitForSeconds(delay);

        System.Type type = behaviour.GetType();
        // GetMethod finds only public methods; a non-public or missing name leaves methodInfo null.
        MethodInfo methodInfo = type.GetMethod(method);
        methodInfo.Invoke(behaviour, new object[] { options });
        yield return null;
    }

    public static string GETNAME<T>(T myInput) where T : class
     {
         if (myInput == null)
             return string.Empty;
         return typeof(T).GetProperties()[0].Name;
     }


}
}
