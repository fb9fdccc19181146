/*
 * Wraps an Animator so the album state machine's three bool parameters can be read and written as
 * properties. Each property passes its name constant straight to Animator.GetBool or SetBool, so
 * the controller must define bools with exactly these names.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Album.AnimatorParameter
{
    /// <summary>
    /// アルバムパラメーター
    /// </summary>
    sealed class AlbumParameter : TORVATRAStateMachineParameter
    {
        public AlbumParameter(Animator animator)
            : base(animator)
        {
            
        }

        #region PARAMETER

        /// <summary>
        /// These strings must match the parameter names in the Animator controller exactly. A
        /// mismatch does not fail at compile time.
        /// </summary>
        public const string LETTER_VIEW = "LETTER_VIEW";

        public const string LETTER_COMPLETE = "LETTER_COMPLETE";

        public const string DEFAULT = "DEFAULT";

        #endregion

        #region PROPERTY

        /// <summary>
        /// Reads and writes the Animator directly, so a value set here is what the state machine
        /// sees on its next evaluation.
        /// </summary>
        public bool LetterView
        {
            get
            {
                return Animator.GetBool(LETTER_VIEW);
            }
            set
            {
                Animator.SetBool(LETTER_VIEW, value);
            }
        }

        public bool LetterComplete
        {
            get
            {
                return Animator.GetBool(LETTER_COMPLETE);
            }
            set
            {
                Animator.SetBool(LETTER_COMPLETE, value);
            }
        }

        public bool Default
        {
            get
            {
                return Animator.GetBool(DEFAULT);
            }
            set
            {
                Animator.SetBool(DEFAULT, value);
            }
        }

        #endregion
    }
}
