/*
 * Animates a material's main texture as a sprite sheet: the texture scale is set to one cell of a
 * columns-by-rows grid, and the texture offset moves from cell to cell. Play looks up a clip,
 * stops any running coroutine and starts Animate on the clip's first element. Animate checks for a
 * finished loop, renders, advances and waits 1/fps seconds. When an element ends, AdvanceLoop
 * moves to the next element or, after the last one, applies its completion render action, chains
 * animationToPlayOnFinish and runs registered callbacks. Awake must run before RegisterCallback,
 * since the callback list is only created there when events are enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TextureGridAnimator : MonoBehaviour
{
	public delegate void VoidEvent();
	/// <summary>
	/// Grid size in cells. Both must be at least 1, since RenderFrame divides integer frame indices
	/// by _columns and CalcTextureSize divides by both.
	/// </summary>
	public int _columns = 2, _rows = 2;
	public Material materialToAnimate;
	/// <summary>
	/// _scale divides the cell size in CalcTextureSize, or is used directly as the texture scale
	/// when _useConstantScale is set. _offset is added to every frame's texture offset.
	/// </summary>
	public Vector2 _scale = new Vector2(1, 1), _offset = Vector2.zero;
	/// <summary>
	/// Subtracted from the computed cell size so a smaller window of each cell is shown;
	/// RenderFrame recentres that window by half the difference.
	/// </summary>
	public Vector2 _buffer = Vector2.zero;
	public bool _useConstantScale = false;
	
	private TextureGridAnimation _currentAnimation;
	private TextureGridAnimationData _currentAnimationElement = null;
	/// <summary>
	/// Position within the current clip's animationElements; the max index is the array length and
	/// serves as an exclusive bound.
	/// </summary>
	private int _currentAnimationElementIndex;
	private int _currentAnimationElementMaxIndex;
	private Vector2 _textureSize = Vector2.zero;
	/// <summary>
	/// Zero-based cell index, counted left to right along a row and then row by row; recomputed
	/// only when the element's IsDirty flag is set.
	/// </summary>
	private int _textureFrame;
	
	public bool _enableEvents;
	private List<VoidEvent> _voidEventCallbackList = null;

	//Material Instancing
	public bool _playOnEnable = false;
	public bool _newMaterialInstance = false;
	private Material _materialInstance = null;
	/// <summary>
	/// True only while _materialInstance is a copy made by ChangeMaterial, so only that copy is
	/// destroyed when replaced and a caller's material never is.
	/// </summary>
	private bool _hasMaterialInstance = false;
	
	public List<TextureGridAnimation> animations = null;
	
	public string _OnEnableAnimation = string.Empty;
	
	private bool _isPlaying = false;
	
	private void InitAnimations()
	{
		// Re-runs each clip's Initialize with its own serialized values, so frame clamping and
		// runtime loop state are set before anything plays; null clips are skipped.
		for(int i = 0; i < animations.Count; ++i)
		{
			TextureGridAnimation ta = animations[i];
			if(ta != null)
			{
				ta.Initialize(ta.name, ta.animationElements);
			}
		}
	}

	#region Event Handling
	public void RegisterCallback(VoidEvent cbFunction)
	{
		if(_enableEvents)
		{
			_voidEventCallbackList.Add(cbFunction);
		}
		else
		{
			Debug.LogWarning("TextureGridAnimator: You are attempting to register " +
					"a callback but the events of this object are not enabled!");
		}
	}
	public void UnRegisterCallback(VoidEvent cbFunction)
	{
		if(_enableEvents)
		{
			_voidEventCallbackList.Remove(cbFunction);
		}
		else
		{
			Debug.LogWarning("TextureGridAnimator: You are attempting to un-register "+
					"a callback but the events of this object are not enabled!");
		}
	}
	#endregion

	#region Functions to I/O
	/// <summary>
	/// Linear search returning the first clip with a matching name, so among duplicates the earlier
	/// one wins. Logs an error and returns null when none matches or no list is set.
	/// </summary>
	private TextureGridAnimation GetAnimation(string name)
	{
		TextureGridAnimation retVal = null;
		
		if(animations != null)
		{
			TextureGridAnimation element = null;
			for(int i = 0; i < animations.Count; ++i)
			{
				element = animations[i];
				if(element != null && element.name == name)
				{
					retVal = element;
					break;
				}
			}
			if(retVal == null)
			{
				Debug.LogError("This TextureGridAnimator has not defined an animation named: " + name + "!");
			}
		}
		else
		{
			Debug.LogError("This TextureGridAnimator has not defined any animations!");
		}
		
		return retVal;
	}
	
	private TextureGridAnimation GetAnimation(int index)
	{
		TextureGridAnimation retVal = null;
		
		if(animations != null)
		{		
			// Valid indices run from 0 to Count - 1; anything else logs and returns null.
			if(index < 0 || index > animations.Count - 1)
			{
				Debug.LogError("The index [" + index + "] is out of range! Returning null animation.");
			}
			else
			{
				retVal = animations[index];
			}
		}
		else
		{
			Debug.LogError("This TextureGridAnimator has not defined any animations!");
		}
		
		return retVal;
	}
	
	public void Play(string name)
	{
		Play(GetAnimation(name));
	}
	
	private void Play(int index)
	{
		Play(GetAnimation(index));
	}
	
	private void Play(TextureGridAnimation animation)
	{
		if(animation != null)
		{
			if(animation.animationElements != null &&
				animation.animationElements.Length > 0)
			{
				// Stops the previous Animate so only one coroutine writes the offset; this also
				// stops any other coroutine started on this component.
				StopAllCoroutines();
				_isPlaying = false;
				
				_currentAnimation = animation;
				_currentAnimationElementIndex = 0;
				_currentAnimationElementMaxIndex = _currentAnimation.animationElements.Length;
				PlayCurrent(_currentAnimationElementIndex);
			}
			else
			{
				Debug.LogError("Could not play animation because no " +
					"animation elements are defined!");
			}
		}
		else
		{
			Debug.LogError("Could not play animation because it is null!");
		}
	}
	
	/// <summary>
	/// Restart restores the element's original frame range and zeroes its loop count before the
	/// coroutine starts, because a previous play may have left it partway through a ping-pong.
	/// </summary>
	private void PlayCurrent(int index)
	{
		if(_currentAnimation.animationElements.Length > index)
		{
			TextureGridAnimationData anim = _currentAnimation.animationElements[index];
			if(anim != null)
			{
				anim.Restart();
				this.StartCoroutine(Animate(anim));
			}
			else
			{
				Debug.LogError("Could not play animation data " +
					"because it is null!");
			}
		}
		else
		{
			Debug.LogError("Could not play animation data because the index " +
				"is out of range!");
		}
	}
	#endregion

	#region Functions to Change Material
	public void ChangeMaterial(Material newMaterial, bool newInstance = false)
	{
		if(newInstance)
		{
			// The existing copy is owned here, so it is destroyed before a new one replaces it.
			if(_hasMaterialInstance)
			{
				Destroy(_materialInstance);
			}

			_materialInstance = new Material(newMaterial);
			renderer.sharedMaterial = _materialInstance;
			_hasMaterialInstance = true;
		}
		else
		{
			if(_hasMaterialInstance)
			{
				Destroy(_materialInstance);
				_hasMaterialInstance = false;
			}
			renderer.sharedMaterial = newMaterial;
		}

		// This writes to materialToAnimate, which now is the renderer's new material.
		materialToAnimate = renderer.sharedMaterial;
		// The new material carries its own texture scale, so the grid scale is reapplied.
		CalcAndSetTextureScale();
	}
	#endregion
	#region Monobehaviour Functions
	private void Awake()
	{
		// We have to instantiate our lists, since they aren't serialized
		if(_enableEvents)
		{
			_voidEventCallbackList = new List<TextureGridAnimator.VoidEvent>();
		}
		//Animations are initialized when the script is loaded
		InitAnimations();
	}
	private void HandleCallbacks(List<VoidEvent> cbList)
	{
		// Callbacks run in registration order, and a callback registered twice runs twice.
		for(int i = 0; i < cbList.Count; ++i)
			cbList[i]();
	}
	
	/// <summary>
	/// OnEnable runs before Start, so InitAnimations is run in Awake to normalise the data before
	/// a play-on-enable clip starts.
	/// </summary>
	private void OnEnable()
	{
		// Reapplies the cell scale on every enable, before the optional clip starts.
		CalcAndSetTextureScale();
		
		if(_playOnEnable && 
			(animations != null) && 
			!string.IsNullOrEmpty(_OnEnableAnimation))
		{
			Play(GetAnimation(_OnEnableAnimation));
		}
	}
	#endregion

	#region Rendering Logic
	public void CalcAndSetTextureScale()
	{
		CalcTextureSize();
		if(!_useConstantScale)
		{
			// Example: 4 columns, 2 rows, unit _scale and no buffer give a scale of (0.25, 0.5),
			// showing exactly one cell.
			materialToAnimate.SetTextureScale("_MainTex", _textureSize);
		}
		else
		{
			materialToAnimate.SetTextureScale("_MainTex", _scale);
		}
	}

	private void CalcTextureSize()
	{
		// Cell fraction divided by _scale, minus _buffer. Example: 4 columns, 2 rows, _scale (2,
		// 1) and _buffer (0.01, 0) give (0.125 - 0.01, 0.5) = (0.115, 0.5).
		_textureSize = new Vector2(1.0f / _columns, 1.0f / _rows);
		_textureSize.x = _textureSize.x / _scale.x;
		_textureSize.y = _textureSize.y / _scale.y;
		_textureSize -= _buffer;
	}

	private IEnumerator Animate(TextureGridAnimationData anim)
	{
		_currentAnimationElement = anim;
		_isPlaying = true;
		
		while(true)
		{
			// The end check runs before rendering, so a frame beyond endingFrame is never drawn.
			// For a ping-pong element, LoopFinished may instead turn the pass around and move
			// CurrentFrame.
			if(_currentAnimationElement.LoopFinished())
			{
				if(AdvanceLoop())
				{
					// AdvanceLoop returns true once this element is done. If a next element
					// exists, PlayCurrent has already started a new coroutine for it, so this one
					// ends.
					yield break;
				}
			}
			
			RenderFrame();
			AdvanceFrame();

			// Waits 1/fps seconds between frames, using the fps of whichever element is current.
			yield return GlobalYields.Get(1.0f / _currentAnimationElement.fps);
		}
	}
	
	/// <summary>
	/// Counts a finished loop. If loops remain, it rewinds the element with Reset and returns
	/// false; otherwise it moves to the next element or completes the clip, and returns true.
	/// </summary>
	private bool AdvanceLoop()
	{
		bool retVal = false;
		_currentAnimationElement.AdvanceLoop();
		if(_currentAnimationElement.AnimationFinished())
		{
			_currentAnimationElementIndex++;
			if(_currentAnimationElementIndex < _currentAnimationElementMaxIndex)
			{
				PlayCurrent(_currentAnimationElementIndex);
			}
			else
			{
				// For the very final iteration of the animation - we want to render the final frame!
				switch(_currentAnimationElement.animationCompleteRenderAction)
				{
					// Nothing is drawn, so the last rendered frame stays on the material.
					case TextureGridAnimationData.AnimationCompleteRenderAction.RENDER_END_FRAME:
					break;
					case TextureGridAnimationData.AnimationCompleteRenderAction.RENDER_START_FRAME:
						// Uses pingPongStartingFrame, the element's original start, because
						// startingFrame may have been shifted by a ping-pong turn.
						_textureFrame = _currentAnimationElement.GetStartTextureFrame(_columns);
						RenderFrame();
					break;
				}
				
				if(!string.IsNullOrEmpty(_currentAnimation.animationToPlayOnFinish))
				{
					// The follow-on clip is started through the name lookup before the callbacks
					// run.
					Play(_currentAnimation.animationToPlayOnFinish);
				}
				
				if(_enableEvents)
				{
					HandleCallbacks(_voidEventCallbackList);
				}
				
				_isPlaying = false;
			}
			retVal = true;
		}
		else
		{
			// Sets CurrentFrame back to startingFrame, which after an ABBREVIATED return pass is
			// one frame past the original start.
			_currentAnimationElement.Reset();
		}
		return retVal;
	}
	
	private void RenderFrame()
	{
		if(_currentAnimationElement.IsDirty)
		{
			_textureFrame = _currentAnimationElement.GetCurrentTextureFrame(_columns);
			_currentAnimationElement.IsDirty = false;
		}
		// x is the fractional part of frame/columns, which equals column/columns; y is 1 -
		// row/rows. Example: with 4 columns and 2 rows, frame 5 is row 1, column 1, giving (0.25,
		// 0.5). Frame 0 gives y = 1, which is turned into 0 below.
		Vector2 offset = new Vector2((float)_textureFrame / _columns - _textureFrame / _columns, 1.0f - ((float)(_textureFrame / _columns) / _rows));
		
		//Wrap buffer fix, start at beginning of next frame
		if(offset.y == 1)
		{
			offset.y = 0;
		}
		
		// Calculate the offset to center our texture in whatever space we've been given
		offset.x += (1.0f / (float)_columns - _textureSize.x) / 2.0f;
		// Example for either axis: a 0.25 cell with a 0.24 texture size adds 0.005, centring the
		// window in the cell.
		offset.y += (1.0f / (float)_rows - _textureSize.y) / 2.0f;
		
		//Now add the custom offset
		offset.x += _offset.x;
		offset.y += _offset.y;
		
		materialToAnimate.SetTextureOffset("_MainTex", offset);
	}
	
	private void AdvanceFrame()
	{
		_currentAnimationElement.AdvanceFrame();
	}
	#endregion

	#region Data Classes
	/// <summary>
	/// A named sequence of elements played in array order; animationToPlayOnFinish names a clip
	/// started after the last element completes.
	/// </summary>
	[System.Serializable]
	public class TextureGridAnimation
	{
		public string name = string.Empty;
		public string animationToPlayOnFinish = string.Empty;
		public TextureGridAnimationData[] animationElements;
		
		public TextureGridAnimation(string name, TextureGridAnimationData[] animationElements)
		{
			Initialize(name, animationElements);
		}
		
		public void Initialize(string name, TextureGridAnimationData[] animationElements)
		{
			this.name = name;
			this.animationElements = animationElements;
			
			// Feeds each element its own serialized fields back through Initialize so clamping and
			// derived state apply. animationElements must be non-null, since its Length is read.
			for(int i = 0; i < animationElements.Length; ++i)
			{
				TextureGridAnimationData element = animationElements[i];
				if(element != null)
				{
					element.Initialize(element.textureRow, element.startingFrame, 
						element.endingFrame, element.loopCount, element.pingPong, 
						element.fps, element.animationCompleteRenderAction, 
						element.pingPongMode);
				}
			}
		}
	}
	
	[System.Serializable]
	public class TextureGridAnimationData
	{
		/// <summary>
		/// When a pass turns around, ABBREVIATED starts the return pass one frame in from the
		/// turning frame so that frame is not shown twice; FULL repeats it.
		/// </summary>
		public enum PingPongMode
		{
			ABBREVIATED,
			FULL
		}
		
		/// <summary>
		/// Defines the rendering action taken when the animation has completed its batch
		/// of loops. Not all animation data need have a AnimationCompleteRenderAction 
		/// but only the last	TextureGridAnimationData in a 
		/// TextureGridAnimation.animationElements[] will be considered when it 
		/// comes time to call a finished callback and only it's 
		/// AnimationCompleteRenderAction will beconsidered in performing the 
		/// rendering logic when the animation is finished.
		/// </summary>
		public enum AnimationCompleteRenderAction
		{
			RENDER_END_FRAME,            // The end frame of the current animation
			RENDER_START_FRAME           // The starting frame of the current animation
		}

		/// <summary>
		/// Rows and frames are 1-based: the texture frame getters subtract 1, and Initialize clamps
		/// frames below 1 up to 1.
		/// </summary>
		public int textureRow;
		public int startingFrame;
		public int endingFrame;
		int currentFrame;
		/// <summary>
		/// Extra loops after the first: AnimationFinished is true once currentLoopCount exceeds it,
		/// so 0 plays once, 2 plays three times, and a negative value loops forever.
		/// </summary>
		public int loopCount;
		int currentLoopCount;
		public bool pingPong;
		public PingPongMode pingPongMode;
		bool pingPongActive; //used to track state
		/// <summary>
		/// The original range, kept while startingFrame and endingFrame are swapped or shifted
		/// during ping-pong.
		/// </summary>
		int pingPongStartingFrame, pingPongEndingFrame; //used to track state
		public float fps;
		public AnimationCompleteRenderAction animationCompleteRenderAction;
		
		//Need this here, since the Starting frame gets clobbered for pingpong situations
		bool reverseAtLoopStart;

        #region CurrentFrame Data
        public int CurrentFrame
        {
            get { return currentFrame; }
            // Setting it marks the element dirty, so RenderFrame recomputes its cached texture
            // frame.
            set { currentFrame = value; IsDirty = true; }
        }
        #endregion // Current Frame Data

        public TextureGridAnimationData(int textureRow, int startingFrame, 
            int endingFrame, int loopCount, bool pingPong, float fps, 
            AnimationCompleteRenderAction animCompleteRenderAction = 
            AnimationCompleteRenderAction.RENDER_END_FRAME, 
            PingPongMode pingPongMode = PingPongMode.ABBREVIATED)
		{
			Initialize(textureRow, startingFrame, endingFrame, loopCount, pingPong, 
				fps, animCompleteRenderAction, pingPongMode);
		}
		
        #region Properties
        /// <summary>
        /// Derived from the current range, so it flips during a ping-pong return pass.
        /// </summary>
        public bool Reverse 
        { 
            // If reversed - starting is higher then ending (as frames go to the right)
            get { return (startingFrame > endingFrame) ? true : false; } 
        }
        #endregion // Properties

        public void Initialize(int textureRow, int startingFrame, 
            int endingFrame, int loopCount, bool pingPong, float fps,
            AnimationCompleteRenderAction animCompleteRenderAction = 
            AnimationCompleteRenderAction.RENDER_END_FRAME, 
            PingPongMode pingPongMode = PingPongMode.ABBREVIATED)
		{
			this.textureRow = textureRow;
			this.startingFrame = startingFrame;
			this.endingFrame = endingFrame;
			
			if(this.startingFrame < 1)
				this.startingFrame = 1;
			if(this.endingFrame < 1)
				this.endingFrame = 1;
			
			this.CurrentFrame = this.startingFrame;
			this.loopCount = loopCount;
			this.pingPong = pingPong;
			this.pingPongMode = pingPongMode;
			this.pingPongStartingFrame = this.startingFrame;
			this.pingPongEndingFrame = this.endingFrame;
			
			// Direction at the start of a loop, used by LoopFinished to pick which way to shift
			// the turning frame.
			this.reverseAtLoopStart = Reverse;
			
			this.fps = fps;
			this.animationCompleteRenderAction = animCompleteRenderAction;
		}

        #region IsDirty
        public bool IsDirty
        {
            get;
            set;
        }
        #endregion // IsDirty

        public void AdvanceLoop()
		{
			this.currentLoopCount ++;
		}
		
		//Uses Reverse to determine if we need 
        //to advance the frame forwards or backwards
		public void AdvanceFrame()
		{
			if(!Reverse)
				this.CurrentFrame ++;
			else
				this.CurrentFrame --;
		}

	    public void Reset()
		{
			this.CurrentFrame = this.startingFrame;
			this.reverseAtLoopStart = this.Reverse;
			this.pingPongActive = false;
		}
		
		/// <summary>
		/// Restores the original range saved in the ping-pong fields, zeroes the loop count and
		/// rewinds.
		/// </summary>
		public void Restart()
		{
			this.startingFrame = this.pingPongStartingFrame;
			this.endingFrame = this.pingPongEndingFrame;
			this.pingPongStartingFrame = this.startingFrame;
			this.pingPongEndingFrame = this.endingFrame;
			
			this.currentLoopCount = 0;
			this.Reset();
		}
		
		public int GetStartTextureFrame(int columns)
		{
			// Example: textureRow 2, 4 columns and original start 3 give 1 * 4 + 2 = 6.
			return ((this.textureRow - 1) * columns) + (this.pingPongStartingFrame - 1);
		}
		
		public int GetEndTextureFrame(int columns)
		{
			return ((this.textureRow - 1) * columns) + (this.endingFrame - 1);
		}
		
		public int GetCurrentTextureFrame(int columns)
		{
			return ((this.textureRow - 1) * columns) + (this.CurrentFrame - 1);
		}
		
		/// <summary>
		/// Returns true only when a whole loop is over. With pingPong, the first overrun turns the
		/// pass around and returns false, and the second restores the forward range and returns
		/// true. Example, ABBREVIATED with frames 1 to 4: it plays 1,2,3,4, then start 3 and end 1
		/// play 3,2,1. Start then becomes 2, so the next loop plays 2,3,4 without repeating 1.
		/// </summary>
		public bool LoopFinished()
		{
			bool retVal = false;
			
			// Have we surpassed the end frame?
			if((!Reverse && this.CurrentFrame > this.endingFrame) || 
				(Reverse && this.CurrentFrame < this.endingFrame))
			{
				retVal = true;
			}
			
			if(retVal && this.pingPong)
			{
				if(!this.pingPongActive)
				{
					// Do stuff for second portion of our ping pong animation
					this.pingPongActive = true;										//activate pingpong
					
					//Do we want to end at where we started, or one row (or col) after
					switch(this.pingPongMode)
					{
						case PingPongMode.ABBREVIATED:
							if(!this.reverseAtLoopStart)
							{
								this.startingFrame = this.pingPongEndingFrame - 1;
							}
							else
							{
								this.startingFrame = this.pingPongEndingFrame + 1;
							}
						break;
						
						case PingPongMode.FULL:
							this.startingFrame = this.pingPongEndingFrame;
						break;
					}
					this.endingFrame = this.pingPongStartingFrame;					//Send back to starting frame from whence we came
					
					if(this.startingFrame < 1)
					{
						this.startingFrame = 1;
					}
					if(this.endingFrame < 1)
					{
						this.endingFrame = 1;
					}
					
					this.CurrentFrame = this.startingFrame;
					
					// A turn-around does not count as a finished loop, so AdvanceLoop is not
					// reached.
					retVal = false;
				}
				else
				{
					// Second portion finished - return to the original direction
					this.pingPongActive = false;									//deactivate pingpong
					//Do we want to end at where we started, or one row (or col) after
					switch(this.pingPongMode)
					{
						case PingPongMode.ABBREVIATED:
							if(!this.reverseAtLoopStart)
							{
								this.startingFrame = this.pingPongStartingFrame + 1;
							}
							else
							{
								this.startingFrame = this.pingPongStartingFrame - 1;
							}
						break;
						
						case PingPongMode.FULL:
							this.startingFrame = this.pingPongStartingFrame;
						break;
					}
					this.endingFrame = this.pingPongEndingFrame;					//Back to the original ending
					
					if(this.startingFrame < 1)
					{
						this.startingFrame = 1;
					}
					if(this.endingFrame < 1)
					{
						this.endingFrame = 1;
					}
					//Again - handle some edge conditions - dont let starting frame surpass ending (for no loop animations)
					if(!this.reverseAtLoopStart && (this.startingFrame > this.endingFrame))
					{
						// Example: a one-frame range 1 to 1 in ABBREVIATED would get start 2,
						// which is pulled back to 1.
						this.startingFrame = this.endingFrame;
					}

					this.CurrentFrame = this.startingFrame;
				}
			}

			return retVal;
		}

		/// <summary>
		/// A negative loopCount never finishes.
		/// </summary>
		public bool AnimationFinished()
		{
			bool retVal = false;
			if(this.loopCount < 0)
			{
				return false;
			}
			else if(this.currentLoopCount > this.loopCount)
			{
				retVal = true;
			}
			
			return retVal;
		}
		
		public int TotalFrameLengthOfLoop()
		{
			int retVal = 0;
			
			// Frames in one pass, counting both ends. pingPong doubles it, and ABBREVIATED then
			// subtracts the shared turning frame. Example for 1 to 4: 4 without ping-pong, 7 for
			// ABBREVIATED, 8 for FULL.
			int diff = Mathf.Abs(this.endingFrame - this.startingFrame) + 1;
			
			if(this.pingPong)
			{
				switch(this.pingPongMode)
				{
					case PingPongMode.ABBREVIATED:
						retVal = diff * 2 - 1;
					break;
					
					case PingPongMode.FULL:
						retVal = diff * 2;
					break;
				}
			}
			else
			{
				retVal = diff;
			}
			
			return retVal;
		}
		
		public int TotalFrameLengthOfAnimation()
		{
			// Later ABBREVIATED ping-pong loops skip the repeated start frame, so each adds one
			// frame less. Example for 1 to 4 with loopCount 2: 7 + 6 * 2 = 19.
			int retVal = 0;
			
			//Determine how many frames are in the overall animation
			if(this.pingPong)
			{
				if(this.pingPongMode == PingPongMode.ABBREVIATED)
				{
					retVal = TotalFrameLengthOfLoop() + 
						((TotalFrameLengthOfLoop() - 1) * this.loopCount);
				}
				else
				{
					retVal = TotalFrameLengthOfLoop() + 
						(TotalFrameLengthOfLoop() * this.loopCount);
				}
			}
			else
			{
				retVal = TotalFrameLengthOfLoop() + 
					(TotalFrameLengthOfLoop() * this.loopCount);
			}
			
			return retVal;
		}
	}
	#endregion
}
