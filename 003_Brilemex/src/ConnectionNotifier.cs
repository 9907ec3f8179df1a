/*
 * Keeps two process-wide events, Connected and Disconnected. Their add and remove accessors update
 * static backing delegates with a compare-and-swap retry loop, so handlers added or removed from
 * several threads at once are not lost.
 */
using JetBrains.Annotations;
using System;

namespace Brilemex
{
    public static class ConnectionNotifier
    {
        public static event System.Action Connected
        {
            add
            {
                System.Action c;
                // Takes a snapshot of the handler list; the loop repeats until no other thread has
                // replaced the field between this read and the exchange.
                System.Action a = connectedHandlers;
                do
                {
                    c = a;
                    System.Action b = (System.Action)System.Delegate.Combine(c, value);
                    // CompareExchange writes b only if the field still holds c, and returns what
                    // it found; a different value means a concurrent change won, so the next pass
                    // recombines from that value.
                    a = System.Threading.Interlocked.CompareExchange(ref connectedHandlers, b, c);
                } while ((object)a != (object)c);
            }
            remove
            {
                System.Action c;
                System.Action a = connectedHandlers;
                do
                {
                    c = a;
                    // Delegate.Remove yields null when value was the last handler, and leaves c
                    // unchanged when value is absent.
                    System.Action b = (System.Action)System.Delegate.Remove(c, value);
                    a = System.Threading.Interlocked.CompareExchange(ref connectedHandlers, b, c);
                } while ((object)a != (object)c);
            }
        }
        private static System.Action connectedHandlers;

        public static event System.Action Disconnected
        {
            add
            {
                System.Action c;
                System.Action a = disconnectedHandlers;
                do
                {
                    c = a;
                    System.Action b = (System.Action)System.Delegate.Combine(c, value);
                    a = System.Threading.Interlocked.CompareExchange(ref disconnectedHandlers, b, c);
                } while ((object)a != (object)c);
            }
            remove
            {
                System.Action c;
                System.Action a = disconnectedHandlers;
                do
                {
                    c = a;
                    System.Action b = (System.Action)System.Delegate.Remove(c, value);
                    a = System.Threading.Interlocked.CompareExchange(ref disconnectedHandlers, b, c);
                } while ((object)a != (object)c);
            }
        }
        private static System.Action disconnectedHandlers;
    }
}
