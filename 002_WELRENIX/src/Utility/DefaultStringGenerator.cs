//  //////////////////////////////////////////////
//  DefaultStringGenerator.cs    
//  Created: 7/2/2013
//  Description: Singleton that generates the default strings based upon the input given.
//  //////////////////////////////////////////////

using System;
using System.Collections.Generic;

using UnityEngine;
using System.Text.RegularExpressions;
using WELRENIX.GameData.Serializables;

namespace WELRENIX.Utility
{
    /// <summary>
    /// Singleton store of fallback reply texts, keyed by case id, with one chosen at random per
    /// request.
    /// </summary>
    public class DefaultStringGenerator
    {
        #region Static Variables
        ///<summary> The string identifier for all of the possible default strings, should one not be specified for a specific command </summary>
        public static string OPEN_ALREADY   = "def_openal";
        public static string CLOSE_ALREADY  = "def_closeal";
        public static string OPEN_CANT      = "def_openno";
        public static string OPEN_LOCKED    = "def_openLck";
        public static string CLOSE_CANT     = "def_closeno";
        public static string EAT_CANT       = "def_eatno";
        public static string TAKE_CANT      = "def_takeno";
        public static string GO_CANT        = "def_gono";
        public static string SPEAK_CANT     = "def_speakno";
        public static string HIT_CANT       = "def_hitno";
        public static string USE_NO         = "def_useno";
        public static string USE_START      = "def_usestart"; 
        public static string GAME_SAVED     = "def_gamesaved";

        private static DefaultStringGenerator m_instance = null;
        #endregion
        #region Public Properties
        /// <summary> A reference to the default string singleton. </summary>
        public static DefaultStringGenerator Instance
        {
            get
            {
                // Lazy creation with no locking, so it assumes access from a single thread.
                if (m_instance == null)
                {
                    m_instance = new DefaultStringGenerator();
                }
                return m_instance;
            }
        }
        #endregion
        #region Private Variables
        private Dictionary<string, List<string>> m_messageCollections;
        #endregion

        #region Constructors
        /// <summary> The Default String Generator Constructor </summary>
        private DefaultStringGenerator()
        {
            m_messageCollections = new Dictionary<string,List<string>>();
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Replaces all instances of a noun within a string with a different noun. 
        /// </summary>
        /// <param name="originalMessage">The string in which to replace all instances of the replaceWhat noun</param>
        /// <param name="replaceWhat">The noun to replace.</param>
        /// <param name="replaceWith">The noun to replace it with.</param>
        /// <param name="properNoun">Whether the noun is proper or not. If not, it will insert a 'the' as needed </param>
        /// <returns>A new string which utilized the specified proper noun.</returns>
        public static string ReplaceNouns(string originalMessage, string replaceWhat, string replaceWith, bool properNoun)
        {
            //Checks for an invalid parameter.
            if (replaceWhat == replaceWith)
            {
                // This also returns early when both are null, before any null checks on the
                // arguments.
                return originalMessage; 
            }

            string newMessage = originalMessage; 

            if (!string.IsNullOrEmpty(replaceWhat) && newMessage.Contains(replaceWhat) && !string.IsNullOrEmpty(replaceWith))
            {
                char[] sentenceEnds = new char[] { '.', '!', '?', ';' };
                int searchStart = 0;
                int indexOfReplace;

                while ((indexOfReplace = newMessage.IndexOf(replaceWhat, searchStart)) >= 0)
                {
                    string prefix = newMessage.Substring(0, indexOfReplace);

                    #region Handling Ansi
                    //Keep a color tag that directly precedes the noun.
                    string colorTag = "";
                    // A color tag has the form [RRGGBB], which is exactly 8 characters long.
                    if (prefix.Length >= 8)
                    {
                        string lastChars = prefix.Substring(prefix.Length - 8, 8);
                        // The pattern has no anchors, but the 8-character window means only a
                        // whole tag fills it, e.g. "[ff0000]".
                        if (Regex.IsMatch(lastChars, @"\[[0-9a-fA-F]{6}]"))
                        {
                            colorTag = lastChars;
                        }
                    }
                    #endregion

                    //The noun starts a sentence if nothing or a sentence end precedes it (or its color tag).
                    string trimmedPrefix = prefix.Substring(0, prefix.Length - colorTag.Length).Trim(new char[] { ' ' });
                    // For example, "Hi. " trims to "Hi." and ends with '.', so the noun starts a
                    // sentence and is capitalized.
                    bool startsSentence = string.IsNullOrEmpty(trimmedPrefix) || trimmedPrefix.LastIndexOfAny(sentenceEnds) == trimmedPrefix.Length - 1;

                    // The tag is removed together with the noun and put back in front of the
                    // replacement, so "the" lands before the tag rather than inside the colored
                    // text.
                    newMessage = newMessage.Remove(indexOfReplace - colorTag.Length, replaceWhat.Length + colorTag.Length);

                    string replacement = replaceWith;
                    if (properNoun)
                    {
                        if (startsSentence)
                        {
                            // Assumes replaceWith is not empty, which the check above guarantees.
                            replacement = char.ToUpper(replacement[0]) + replacement.Substring(1);
                        }
                        replacement = colorTag + replacement;
                    }
                    else
                    {
                        #region Handles the the
                        //None 'proper' nouns get a 'the'
                        replacement = colorTag + replacement;
                        // For example, "key" in the middle of a sentence becomes "the key"; at the
                        // start of a sentence it becomes "The key".
                        replacement = (startsSentence ? "The " : "the ") + replacement;
                        #endregion
                    }

                    newMessage = newMessage.Insert(indexOfReplace - colorTag.Length, replacement);
                    // The search resumes past the inserted text so a replacement that contains
                    // replaceWhat is not matched again and looped on forever.
                    searchStart = indexOfReplace - colorTag.Length + replacement.Length;
                }
            }

            return newMessage;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Initializes the Default String Generator with a set of default strings held 
        /// within the MessageContainer object.
        /// </summary>
        /// <param name="messages"> A set of default strings </param>
        public void Initialize(MessageContainer messages)
        {
            
            List<string> temp;
            foreach (Message m in messages.Messages)
            {
                temp = new List<string>();
                foreach (string text in m.text)
                {
                    temp.Add(text);
                }
                // Messages that share a case id are merged into one list.
                AddMessage(m.Case, temp);
            }
        }

        /// <summary>
        /// Adds an entirely new Key and a list of strings corresponding to it.
        /// or simply adds in a list of strings for a key previously registered.
        /// </summary>
        /// <param name="id"> The key to add the strings with. </param>
        /// <param name="messages"> The list of messages to add with. </param>
        public void AddMessage(string id, List<string> messages)
        {
            if (m_messageCollections.ContainsKey(id))
            {
                foreach (string str in messages)
                    m_messageCollections[id].Add(str);
            }
            else
                m_messageCollections.Add(id, messages);
        }

        /// <summary>
        /// Adds a message for a key in which a message already exists.
        /// or simply adds in a single message entry for a key previously registered.
        /// </summary>
        /// <param name="id"> The key to add the strings with. </param>
        /// <param name="message"> The list of messages to add with. </param>
        public void AddMessage(string id, string message)
        {
            List<string> temp;
            if (!m_messageCollections.ContainsKey(id))
            {
                temp = new List<string>();
                temp.Add(message);
                m_messageCollections.Add(id, temp);
            }
            else
                m_messageCollections[id].Add(message);
        }

        /// <summary>
        /// Gets a random message with a specified key.
        /// </summary>
        /// <param name="id"> The key to search with. </param>
        /// <param name="targetName"> The name of the target. </param>
        /// <returns></returns>
        public string GetMessage(string id, string targetName)
        {
            // An unknown id gives an empty message.
            if (!m_messageCollections.ContainsKey(id))
                return "";
            
            // Random.Range with integers excludes the upper bound, so every index is valid; an
            // empty list makes this throw.
            return m_messageCollections[id][UnityEngine.Random.Range(0, m_messageCollections[id].Count)];
        }

        /// <summary>
        /// Gets a random message with a specified key.
        /// </summary>
        /// <param name="id"> The key to search with. </param>
        /// <param name="targetName"> The name of the target. </param>
        /// <param name="secondary"> The name of the secondary object. </param>
        /// <returns></returns>
        public string GetMessage(string id, string targetName, string secondary)
        {
            if (!m_messageCollections.ContainsKey(id))
                return "";

            // Neither targetName nor secondary is used in picking the message.
            return m_messageCollections[id][UnityEngine.Random.Range(0, m_messageCollections[id].Count)];
        }
        #endregion
    }
}
