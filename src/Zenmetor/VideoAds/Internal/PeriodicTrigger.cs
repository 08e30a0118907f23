/*
 * Raises triggerAction from Update at widening frame intervals between StartTriggering and
 * StopTriggering. The first frame after starting fires at once, and each later gap grows from 200
 * toward 5000 frames.
 */
using System;
using UnityEngine;


namespace Zenmetor.VideoAds.Internal
{
    public class PeriodicTrigger : MonoBehaviour
    {
        private const ulong _maxUpdates = 5000;
        private const ulong _minUpdates = 200;

        private ulong _updatesCount;
        private ulong _nextUpdateToGo;
        private ulong _currentStep;
        private bool _triggering;

        public event Action triggerAction;

        private bool TriggerOnThisUpdate()
        {
            ++_updatesCount;
            if (_updatesCount >= _nextUpdateToGo)
            {
                ++_currentStep;
                _updatesCount = 0;
                // The gap is 200 + 4800 × (1 − 1/step): step 1 gives 200, step 2 gives 2600 and
                // step 4 gives 3800.
                _nextUpdateToGo = _minUpdates + (ulong)((_maxUpdates - _minUpdates) * (1 - (1f / _currentStep)));
                return true;
            }
            return false;
        }

        void Update()
        {
            // Frames are counted only while triggering, because the check short-circuits before
            // TriggerOnThisUpdate runs.
            if (_triggering && TriggerOnThisUpdate() && (triggerAction != null))
            {
                triggerAction();
            }
        }

        public void StartTriggering()
        {
            _updatesCount = 0;
            _currentStep = 0;
            _nextUpdateToGo = 0;
            _triggering = true;
        }

        public void StopTriggering()
        {
            _triggering = false;
        }

        private class Logger : LoggerSingleton<Logger>
        {
            public Logger()
            {
                LoggerSingleton<Logger>.SetLoggerName("Package.VideoAds.PeriodicTrigger");
            }
        }
    }
}
