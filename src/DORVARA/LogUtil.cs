/*
 * Forwards messages to Unity's console, filtered by one shared static threshold; each method logs
 * only when the level is at or below its own severity.
 */
using UnityEngine;

namespace DORVARA
{
    public static	class			LogUtil
    { 
        /// <summary>
        /// Defaults to DEBUG, which lets everything through; NONE blocks all four methods, because
        /// each compares against a lower value.
        /// </summary>
        public static			LEVEL       level = LEVEL.DEBUG;

        public static void          Log(object message) {
            if (level <= LEVEL.DEBUG)
            {
                Debug.Log(message); 
            }
        }

        public static void          LogWarning(object message) {
            if (level <= LEVEL.WARNING)
            {
                Debug.LogWarning(message); 
            }
        }

        public static void          LogError(object message) {
            if (level <= LEVEL.ERROR) 
            {
                Debug.LogError(message); 
            }
        }

        public static void          LogException(System.Exception exception) {
            if (level <= LEVEL.EXCEPTION)
            {
                Debug.LogException(exception);
            }
        }

        /// <summary>
        /// The comparisons rely on this declared order, from DEBUG lowest to NONE highest.
        /// </summary>
        public enum                 LEVEL {
            DEBUG,
            WARNING,
            ERROR,
            EXCEPTION,
            NONE
        }
    }

}
