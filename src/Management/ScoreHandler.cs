/*
 * Keeps three integer counters (wrong attempts left, correct attempts left and lives left) and
 * raises a matching UnityEvent carrying the new value each time one is set. Listeners such as
 * LevelManager react to these events, so writes must go through the properties rather than the
 * fields to notify them.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Dravidor.DrariRia.Management
{
    public class ScoreHandler : MonoBehaviour
    {

        /// <summary>
        /// Concrete subclasses of the generic UnityEvent let the events be serialized and shown in
        /// the inspector.
        /// </summary>
        [System.Serializable]
        public class CorrectAttemptsEvent : UnityEvent<int> { }

        [System.Serializable]
        public class WrongAttemptsEvent : UnityEvent<int> { }

        [System.Serializable]
        public class LivesChangedEvent : UnityEvent<int> { }

        public CorrectAttemptsEvent onCorrectAttempts = new CorrectAttemptsEvent();
        public WrongAttemptsEvent onWrongAttempts = new WrongAttemptsEvent();
        public LivesChangedEvent onLivesChanged = new LivesChangedEvent();

        private int _wrongAttemptsLeft;
        private int _correctAttemptsLeft;
        private int _livesLeft;

        public int WrongAttemptsLeft
        {
            get
            {
                return _wrongAttemptsLeft;
            }

            set
            {
                _wrongAttemptsLeft = value;
                // Fires on every assignment, even when the value is unchanged. Setting 0 makes
                // LevelManager start a life loss.
                onWrongAttempts.Invoke(value);
            }
        }

        public int CorrectAttemptsLeft
        {
            get
            {
                return _correctAttemptsLeft;
            }

            set
            {
                _correctAttemptsLeft = value;
                onCorrectAttempts.Invoke(value);
            }
        }

        public int LivesLeft
        {
            get
            {
                return _livesLeft;
            }

            set
            {
                _livesLeft = value;
                onLivesChanged.Invoke(value);
            }
        }
    }
}
