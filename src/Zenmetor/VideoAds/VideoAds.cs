/*
 * Exposes a static rewarded-video facade over a prioritized list of providers. Init builds each
 * provider's implementation once and starts a small state machine whose state is either one active
 * provider or a no-provider state. Show, isAvailable and GetExpectedReward each first re-evaluate
 * that state through ActivateNextProvider and then delegate to it. Rewards are forwarded from
 * every provider, while start and finish events come only from the provider of the current state.
 * Init must run before the other members, because they use the context it creates.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenmetor.VideoAds;
using Zenmetor.VideoAds.Providers;
using UnityEngine;

namespace Zenmetor.VideoAds
{
    public class VideoAds
    {
        // Fields
        private static List<IProviderImpl> _providers = null;
        private static StateContext<IVideoAdsState> _context;
        private static IVideoAdsState _activeState;
        private static string _debugInfo = String.Empty;

        public static event Action onStarted = delegate { };
        public static event Action onFinished = delegate { };
        public static event Action<uint> onReward = delegate { };

        // Methods
        public static void Init(IProvider[] providers)
        {
            // Later calls to Init are ignored, even with a different provider list.
            if (_providers == null)
            {
                _providers = new List<IProviderImpl>();
                StringBuilder debug_builder = new StringBuilder(String.Empty);
                foreach (IProvider provider in providers)
                {
                    IProviderImpl impl = provider.Init();
                    // The reward handler is attached to every provider here and never removed, so
                    // a reward from any of them reaches onReward regardless of which provider is
                    // active.
                    impl.onReward += OnReward;
                    _providers.Add(impl);
                    debug_builder.Append(impl.debugInfo).Append("\n");
                }
                _debugInfo = debug_builder.ToString();
                _context = new StateContext<IVideoAdsState>();
                ActivateNextProvider();
            }
        }
        
        public static void Show()
        {
            ActivateNextProvider();
            _context.state.Show();
        }

        private static void OnReward(uint amount)
        {
            if (onReward != null)
            {
                onReward(amount);
            }
        }

        public static bool isAvailable
        {
            get { ActivateNextProvider(); return _context.state.isAvailable; }
        }

        public static string debugInfo
        {
            get
            {
                return _debugInfo;
            }
        }

        /// <summary>
        /// The current state is kept while it reports available, so a provider earlier in the list
        /// that becomes ready does not replace one that still has a video; otherwise the first
        /// available provider in list order becomes active.
        /// </summary>
        private static void ActivateNextProvider()
        {
            if (((_context.state == null) || (!_context.state.isAvailable)))
            {
                foreach (IProviderImpl provider in _providers)
                {
                    if (provider.isAvailable)
                    {
                        _context.Transit(new ActiveProviderState(provider));
                        return;
                    }
                }
                // This transits only when not already in the no-provider state, so repeated checks
                // do not exit and re-enter it.
                if ((_context.state == null) || (((!(_context.state is NoAvailableProvidersState))))) {
		            _context.Transit(new NoAvailableProvidersState());
                }
            }
        }

        public static uint GetExpectedReward()
        {
            ActivateNextProvider();
            return _context.state.GetExpectedReward();
        }

        // Nested Types

        private class Logger : LoggerSingleton<Logger>
        {
            public Logger() {
                LoggerSingleton<Logger>.SetLoggerName("Package.VideoAds");
            }
        }
        private class StateContext<TState> where TState : class, IVideoAdsState
        {
            public TState state { get; private set; }
		
            /// <summary>
            /// The old state is exited before state is cleared, transitionFunc runs with no current
            /// state, and the new state is entered last, so each provider is deactivated before the
            /// next is activated.
            /// </summary>
            public void Transit(TState toState, Action transitionFunc = null)
            {
                if (state != null)
                {
                    state.Exit();
                }
                state = null;
                if (transitionFunc != null)
                {
                    transitionFunc();
                }
                state = toState;
                if (state != null)
                {
                    state.Enter();
                }
            }
        }
        private class ActiveProviderState : IVideoAdsState
        {
            private IProviderImpl _provider;
            private bool _videoIsPlaying;

            public ActiveProviderState(IProviderImpl provider)
            {
                _provider = provider;
            }

            public void Enter()
            {
                _provider.Activate();
                _provider.onStarted += OnStarted;
                _provider.onFinished += OnFinished;
            }

            public void Exit()
            {
                _provider.Deactivate();
                _provider.onStarted -= OnStarted;
                _provider.onFinished -= OnFinished;
            }

            public void Show()
            {
                if (_provider.isAvailable)
                {
                    _videoIsPlaying = true;
                    _provider.Show();
                }
            }

            public bool isAvailable
            {
                // A playing video keeps this state available even when the provider reports
                // otherwise, which stops ActivateNextProvider from switching providers mid-video.
                get { return _provider.isAvailable || _videoIsPlaying; }
            }

            public uint GetExpectedReward()
            {
                return _provider.GetExpectedReward();
            }

            private void OnStarted()
            {
                if (onStarted != null)
                {
                    onStarted();
                }
            }

            /// <summary>
            /// The flag is cleared before re-evaluating, so a provider with nothing left to show
            /// gets replaced.
            /// </summary>
            private void OnFinished()
            {
                _videoIsPlaying = false;
                if (onFinished != null)
                {
                    onFinished();
                }
                ActivateNextProvider();
            }
        }

        /// <summary>
        /// Fallback state that shows nothing, reports unavailable and expects a reward of zero.
        /// </summary>
        private class NoAvailableProvidersState : IVideoAdsState
        {
            public NoAvailableProvidersState()
            {}

		    public void Enter()
		    {
		    }
		
		    public void Exit()
		    {
		    }
		
		    public void Show()
		    {
		    }
		
		    public bool isAvailable
		    {
			    get { return false; }
		    }    

            public uint GetExpectedReward()
            {
                return 0;
            }
        }

        private interface IVideoAdsState
        {
            void Enter();
            void Exit();
            void Show();
            bool isAvailable { get; }
            uint GetExpectedReward();
        }
    }
}
