/*
 * Serializable holder for a single description string, empty by default.
 */
using System;
using UnityEngine;

namespace TalroDor.Internal {
    [Serializable]
    public class TextDescription {
        public string _description = "";
    }
}
