/*
 * Creates a fixed number of audio source wrappers under one persistent GameObject and hands them
 * out round-robin to owners. Each request walks forward from the last slot handed out, looking for
 * a source that is not in use. When every slot is busy, a pool that allows revoking takes one back
 * from its current owner, while one that does not returns null. All pools share one static parent
 * object that survives scene loads. Dispose only raises a flag, and Destroy tears down the sources
 * and the parent object.
 */
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
    public class AudioSourcePool : IAudioSourcePool, IAudioSourcePoolConfigurable
    {
        private SoundManagerImplementation _soundManager;
        private AudioSourceWrapper[] _sourcePool;
        private static GameObject _topLevelObject;
        private GameObject _parentObject;
        /// <summary>
        /// Starts at -1 so that the first request yields slot 0.
        /// </summary>
        private int _index = -1;
        public bool toDispose;
        /// <summary>
        /// Decides in GetNextAudioSource whether a fully busy pool revokes a source or returns
        /// null.
        /// </summary>
        private bool _allowRevoke = true;

        public AudioSourcePool(int size, string name, SoundManagerImplementation soundManager)
            : this(size, name, soundManager, true)
        {
        }

        public AudioSourcePool(int size, string name, SoundManagerImplementation soundManager, bool allowRevoke)
        {
            _soundManager = soundManager;
            _allowRevoke = allowRevoke;

            _parentObject = new GameObject(name);
            // Kept across scene loads and parented under the shared top-level object, so pooled
            // sources outlive the scene that created them.
            Object.DontDestroyOnLoad(_parentObject);
            _parentObject.transform.parent = topLevelObject.transform;

            _sourcePool = new AudioSourceWrapper[size];
            for (int i = 0; i < size; i++)
            {
                _sourcePool[i] = new AudioSourceWrapper("AudioSource", _soundManager, _parentObject);
            }
        }

        #region Pool Enumerator

        /// <summary>
        /// Walks the backing array in order and implements both generic enumerators, so the pool
        /// can be iterated as either the wrapper type or the interface type.
        /// </summary>
        private class AudioSourcePoolEnumerator : System.Collections.Generic.IEnumerator<IAudioSourceWrapper>, System.Collections.Generic.IEnumerator<AudioSourceWrapper>
        {
            private AudioSourceWrapper[] _pool;
            private int _position = -1;

            public AudioSourcePoolEnumerator(AudioSourceWrapper[] pool)
            {
                _pool = pool;
            }

            AudioSourceWrapper System.Collections.Generic.IEnumerator<AudioSourceWrapper>.Current
            {
                get { return Current; }
            }

            object System.Collections.IEnumerator.Current
            {
                get { return Current; }
            }

            IAudioSourceWrapper System.Collections.Generic.IEnumerator<IAudioSourceWrapper>.Current
            {
                get { return Current; }
            }

            void System.IDisposable.Dispose()
            {
            }

            public bool MoveNext()
            {
                _position++;
                return (_position < _pool.Length);
            }

            public void Reset()
            {
                _position = -1;
            }

            public AudioSourceWrapper Current
            {
                get
                {
                    // Reading before the first MoveNext or after the end hits an out-of-range
                    // index, which is reported as InvalidOperationException.
                    try
                    {
                        return _pool[_position];
                    }
                    catch (System.IndexOutOfRangeException)
                    {
                        throw new System.InvalidOperationException();
                    }
                }
            }
        }

        System.Collections.Generic.IEnumerator<IAudioSourceWrapper> System.Collections.Generic.IEnumerable<IAudioSourceWrapper>.GetEnumerator()
        {
            return this.GetAudioSourcePoolEnumerator();
        }

        #endregion

        private static GameObject topLevelObject
        {
            get
            {
                // Unity's null check is also true after the object was destroyed, so a destroyed
                // parent is recreated on next use.
                if (_topLevelObject == null)
                {
                    _topLevelObject = new GameObject("ZZZ_SoundManagerPools");
                    UnityEngine.Object.DontDestroyOnLoad(_topLevelObject);
                }
                return _topLevelObject;
            }
        }

        public IAudioSourceWrapper this[int index]
        {
            get { return _sourcePool[index]; }
        }

        public IAudioSourceWrapper GetNextAudioSource(IAudioSourceOwner owner)
        {
            var source = _allowRevoke ? NextNonPlayingSourceRevoke() : NextNonPlayingSource();
            if (source != null)
            {
                // Hands the chosen source to the new owner, including a source taken from its
                // previous owner when revoking.
                source.ResetSource(owner);
            }
            return source;
        }

        private AudioSourceWrapper GetNextSource()
        {
            // Any request clears the flag that Dispose set.
            toDispose = false;
            _index++;
            // Wraps around: with size 3 the slots go 0, 1, 2, 0 and so on.
            if (_index >= _sourcePool.Length)
            {
                _index = 0;
            }
            return _sourcePool[_index];
        }

        private AudioSourceWrapper NextNonPlayingSourceRevoke()
        {
            var tested = GetNextSource();
            if (!tested.isUsed)
            {
                return tested;
            }

            // Scans at most one full lap. If every source is in use, the loop stops back at
            // startSrc and returns that busy source, the one after the last handed out, for
            // revocation.
            var startSrc = tested;
            tested = GetNextSource();
            while (tested.isUsed && tested != startSrc)
            {
                tested = GetNextSource();
            }

            return tested;
        }

        private AudioSourceWrapper NextNonPlayingSource()
        {
            var tested = GetNextSource();
            if (!tested.isUsed)
            {
                return tested;
            }

            var startSrc = tested;
            tested = GetNextSource();
            while (tested.isUsed)
            {
                // A full lap with every source in use yields null, so the caller gets no source.
                if (tested == startSrc)
                {
                    return null;
                }

                tested = GetNextSource();
            }

            return tested;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return GetAudioSourcePoolEnumerator();
        }

        private AudioSourcePoolEnumerator GetAudioSourcePoolEnumerator()
        {
            return new AudioSourcePoolEnumerator(_sourcePool);
        }

        public void Dispose()
        {
            toDispose = true;
        }

        public void Destroy()
        {
            // Unlike Dispose, this removes each wrapper and the parent object immediately;
            // afterwards _sourcePool is null and the pool cannot hand out sources.
            foreach (var source in _sourcePool)
            {
                source.Destroy();
            }

            Object.DestroyImmediate(_parentObject);
            _sourcePool = null;
            _soundManager = null;
        }
    }
}
