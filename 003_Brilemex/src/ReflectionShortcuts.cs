/*
 * Looks up a method of TObject by name through reflection once, in the constructor, and binds it
 * to a typed delegate, so each later Invoke is a plain delegate call with no reflection cost. The
 * three classes are the same except for how many arguments the wrapped method takes, and each is
 * built once and then invoked with the target object plus those arguments.
 */
using System;
using System.Reflection;
using JetBrains.Annotations;

namespace Brilemex
{
    public sealed class OneArgMethodInvoker<TObject, TParameter1, TReturn>
    {
        /// <summary>
        /// Open-instance delegate whose first parameter receives the object the method runs on, so
        /// one invoker serves every instance of TObject.
        /// </summary>
        [NotNull] private readonly OneArgDelegate methodDelegate;

        public OneArgMethodInvoker([NotNull] string methodName, BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Instance) 
        {
            // By default only non-public instance methods are searched; if no method matches, or
            // its signature does not fit the delegate, construction throws rather than yielding an
            // unusable invoker.
            var method = typeof(TObject).GetMethod (methodName, bindingFlags);
            methodDelegate = (OneArgDelegate) Delegate.CreateDelegate (typeof(OneArgDelegate), method);
        }
        
        public TReturn Invoke(TObject @object, TParameter1 parameter1) 
        {
            return methodDelegate (@object, parameter1);
        }
        private delegate TReturn OneArgDelegate(TObject @object, TParameter1 parameter1);
    }

    public sealed class TwoArgMethodInvoker<TObject, TParameter1, TParameter2, TReturn>
    {
        [NotNull] private readonly TwoArgDelegate methodDelegate;

        public TwoArgMethodInvoker([NotNull] string methodName, BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Instance) 
        {
            var method = typeof(TObject).GetMethod (methodName, bindingFlags);
            // Same lookup as the one-argument form; the method's parameters and return type must
            // match TParameter1, TParameter2 and TReturn.
            methodDelegate = (TwoArgDelegate) Delegate.CreateDelegate (typeof(TwoArgDelegate), method);
        }
        
        public TReturn Invoke(TObject @object, TParameter1 parameter1, TParameter2 parameter2) 
        {
            return methodDelegate (@object, parameter1, parameter2);
        }
        
        private delegate TReturn TwoArgDelegate(TObject @object, TParameter1 parameter1, TParameter2 parameter2);
    }

    public sealed class ThreeArgMethodInvoker<TObject, TParameter1, TParameter2, TParameter3, TReturn>
    {
        [NotNull] private readonly ThreeArgDelegate methodDelegate;

        public ThreeArgMethodInvoker([NotNull] string methodName, BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Instance) 
        {
            var method = typeof(TObject).GetMethod (methodName, bindingFlags);
            methodDelegate = (ThreeArgDelegate) Delegate.CreateDelegate (typeof(ThreeArgDelegate), method);
        }
        
        public TReturn Invoke(TObject @object, TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3) 
        {
            return methodDelegate (@object, parameter1, parameter2, parameter3);
        }
        
        private delegate TReturn ThreeArgDelegate(TObject @object, TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3);
    }
}
