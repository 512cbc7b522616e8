/*
 * Wraps a parameterless Action as a Boo ICallable: Call ignores every argument, runs the action
 * and always returns null.
 */
using System;
using Boo.Lang;

[Serializable]
public class CompilerGenerated
{
    // UnityScript's callable type for a function(): void.
    [Serializable]
    public class di : ICallable
    {
        private Action method;

        public di(Action method)
        {
            this.method = method;
        }

        public object Call(object[] args)
        {
            method();
            return null;
        }
    }
}
