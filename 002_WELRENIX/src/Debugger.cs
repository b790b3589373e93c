//  //////////////////////////////////////////////
//  Debugger.cs    
//  Created: 6/7/2013
//  Description: Wrapper for the debugger class.
//  //////////////////////////////////////////////

using System;
using System.Diagnostics;


using UnityEngine;

using WELRENIX.Input;
using WELRENIX.GameData.Serializables;

namespace WELRENIX
{
    /// <summary>
    /// Represents a static wrapper for the Debugger class.
    /// </summary>
    public abstract class Debugger
    {
        #region Severity Enum
        /// <summary>
        /// Selects which Unity console method Output uses. The upper-case and other spellings are
        /// the names the game scripts use for the same three levels.
        /// </summary>
        public enum Severity { Normal, Warning, Error, ERROR = Error, WARNING = Warning, Warn = Warning, NOTICE = Normal, INFO = Normal, Info = Normal, INFORMATION = Normal, Message = Normal, Log = Normal };
        #endregion
        
        /// <summary>
        /// Gets or sets a value indicating whether [deep debugger].
        /// </summary>
        /// <value><c>true</c> if [deep debugger]; otherwise, <c>false</c>.</value>
        private static bool _deepDebugger = false;

        /// <summary>
        /// Gets or sets a value indicating whether [deep debugger].
        /// </summary>
        /// <value><c>true</c> if [deep debugger]; otherwise, <c>false</c>.</value>
        public static bool DeepDebugger
        {
            get { return _deepDebugger; }
            set { _deepDebugger = value; }
        }
        
        /// <summary>
        /// Gets the name of the calling class and method.
        /// </summary>
        /// <returns></returns>
        private static string GetCallingClassAndMethod()
        {
            // Frame 3 skips GetCallingClassAndMethod, Output and the public Log method, so it
            // names the caller only when reached through exactly one public wrapper.
            StackFrame frame = new StackTrace(false).GetFrame(3); 
            System.Reflection.MethodBase method =  frame.GetMethod();
            // ReflectedType can be null for some methods, such as dynamic ones.
            return String.Format("{0}::{1} - ", method.ReflectedType.Name, method.Name);
        }

        /// <summary>
        /// Outputs the specified string with the given maggnitude.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="str">The string.</param>
        private static void Output(Severity level, string str, UnityEngine.Object obj)
        {
            // The stack walk only runs when DeepDebugger is on, which keeps plain logging cheap.
            string info = DeepDebugger ? GetCallingClassAndMethod() : String.Empty;
            string messageToOutput = info + str;
            switch (level)
            {
                case Severity.Normal:
                    // The context object lets the Unity console highlight the related object when
                    // the entry is clicked.
                    UnityEngine.Debug.Log(messageToOutput, obj);
                    break;
                case Severity.Warning:
                    UnityEngine.Debug.LogWarning(messageToOutput, obj);
                    break;
                case Severity.Error:
                    UnityEngine.Debug.LogError(messageToOutput, obj);
                    break;
                default:
                    UnityEngine.Debug.Log(messageToOutput, obj);
                    break;
            }
        }

        /// <summary>
        /// Logs the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        public static void Log(object obj)
        {
            // ToString throws if obj is null.
            Output(Severity.Normal, obj.ToString(), null);
        }

        /// <summary>
        /// Logs the specified level.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="obj">The object.</param>
        public static void Log(Severity level, object obj)
        {
            Output(level, obj.ToString(), null);
        }

        /// <summary>
        /// Logs the specified level.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="obj">The object.</param>
        /// <param name="context">The context.</param>
        public static void Log(Severity level, object obj, UnityEngine.Object context)
        {
            Output(level, obj.ToString(), context);
        }

        /// <summary>
        /// Logs the specified level.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="format">The format.</param>
        /// <param name="parameters">The parameters.</param>
        public static void LogFormat(Severity level, string format, params object[] parameters)
        {
            try
            {
                string messageToLog = string.Format(format, parameters);
                Output(level, messageToLog, null);
            }
            catch (Exception e)
            {
                // Rethrowing with throw e resets the exception's stack trace to this line.
                throw e;
            }
        }
        
        /// <summary>
        /// Logs the specified level.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="format">The format.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="context">The context.</param>
        public static void LogFormat(Severity level, UnityEngine.Object context, string format, params object[] parameters)
        {
            try
            {
                string messageToLog = string.Format(format, parameters);
                Output(level, messageToLog, context);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Logs the exception to the Unity console.
        /// </summary>
        /// <param name="e">The e.</param>
        public static void LogException(Exception e)
        {
            // Only the message is logged; the stack trace and inner exceptions are dropped.
            Output(Severity.Error, e.Message, null);
        }

        /// <summary>
        /// Logs the exception to the Unity console.
        /// </summary>
        /// <param name="e">The e.</param>
        /// <param name="context">The context.</param>
        public static void LogException(Exception e, UnityEngine.Object context)
        {
            Output(Severity.Error, e.Message, context);
        }
        
        /// <summary>
        /// Shows this dialog when the program is running in the editor or a dev build.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="format">The format.</param>
        /// <param name="parameters">The parameters.</param>
        public static void ShowDialog(string title, string format, params object[] parameters)
        {
            //This is only gonna work in the editor or a dev build
            if(UnityEngine.Debug.isDebugBuild)
            {
                try
                {
                    string message = string.Format(format, parameters);
                    new ShowMessageDialog()
                    {
                        Title = title, Message = message
                    }.Execute(new InteractionData(null, null, CommandType.None));
                }
                catch (Exception e)
                {
                    throw e;
                }    
            }
        }
    }
}
