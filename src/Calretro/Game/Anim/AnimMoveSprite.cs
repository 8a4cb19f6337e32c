/*
 * Plays offset animations on a sprite transform, using clips parsed from an XML text asset in
 * Awake. Each FixedUpdate counts down the current cell's wait, then sends that cell's action name
 * to eventsListener, moves to the next cell and offsets the sprite from its start position by
 * posx/posy. The SetAnimationClip variants switch clips and differ only in the first wait.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace Calretro.Game.Anim
{
    public class AnimMoveSprite : MonoBehaviour
    {
        /// <summary>
        /// Base step in seconds; a cell with waitTime 2 lasts 0.02 + 0.02 * 2 = 0.06 seconds.
        /// </summary>
        private static readonly float BASIC_FRAME_TIME = 0.02f;

        [Tooltip("sprite which we will animate")]
        public Transform sprite;
        [Tooltip("animation in xml form")]
        public TextAsset xmlAnim;

        public GameObject eventsListener;

        AnimationInfo animInfo;

        /// <summary>
        /// Local scale captured in Awake; Turn changes only the sign of x and writes the whole
        /// vector back to the sprite.
        /// </summary>
        Vector3 scale;
        AnimClip currClip;
        AnimCell currCell;

        int currCellIndex;
        float waitTime;

        Vector3 startSpriteLocalPosition;

        public bool isDefoultIdle = true;

        public float Turn
        {
            get { return scale.x; }
            // Only the sign of value matters: 0 leaves the facing unchanged, and the magnitude is
            // kept, e.g. x 1.5 with value -1 becomes -1.5.
            set
            {
                float oldScale = Mathf.Abs(scale.x);

                if (value < 0 && scale.x != -oldScale)
                {
                    scale.x = -oldScale;
                    sprite.localScale = scale;
                }
                else if (value > 0 && scale.x != oldScale)
                {
                    scale.x = oldScale;
                    sprite.localScale = scale;
                }
            }
        }
        public bool IsLeft { get { return scale.x > 0; } }

        public string CurrentClipName { get { return currClip.name; } }
        public int CurrentClipIndex { get { return currCellIndex; } }
        public float CurrentClipTime { get { return waitTime; } }

        bool _isEndAnimation = false;
        public bool isEndAnimation
        {
            // Reading clears the flag, so only the first reader after a clip wrap sees true.
            get
            {
                bool value = _isEndAnimation;
                _isEndAnimation = false;
                return value;
            }
            private set { _isEndAnimation = value; }
        }

        public void Awake()
        {
            // Keeps the XML from being parsed again if Awake runs more than once.
            if (animInfo != null)
                return;
            XmlSerializer serializer = new XmlSerializer(typeof(AnimationInfo));
            animInfo = serializer.Deserialize(new StringReader(xmlAnim.text)) as AnimationInfo;

            if (sprite == null)
            {
                sprite = transform;
            }

            scale = sprite.localScale;
            this.startSpriteLocalPosition = sprite.localPosition;

            this.enabled = true;
            if (this.isDefoultIdle)
            {
                SetAnimationClip(animInfo.defaultClip);
            }
            
        }

        public void FixedUpdate()
        {
            if (currCell == null)
                return;
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the countdown
            // advances per physics step.
            if (waitTime > 0)
            {
                waitTime -= Time.deltaTime;
                return;
            }

            // The action fires once the cell's wait has run out, just before leaving that cell.
            if (eventsListener != null && currCell.action != null && currCell.action.Length > 0)
            {
                eventsListener.SendMessage(currCell.action, SendMessageOptions.DontRequireReceiver);
            }

            waitTime = BASIC_FRAME_TIME + BASIC_FRAME_TIME * currCell.waitTime;

            int nextCellIndex = (currCellIndex + 1) % currClip.cells.Count;

            // Index 0 means the clip wrapped. With noLoop the method returns before advancing, so
            // the last cell stays and, after each further wait, its action is sent and the end
            // flag set again. Otherwise playback resumes at repeatIndexCell: with 4 cells and
            // repeatIndexCell 1 the order is 0,1,2,3,1,2,3.
            if(nextCellIndex == 0 )
            {
                isEndAnimation = true;
                if (currClip.noLoop) return;
                nextCellIndex += currClip.repeatIndexCell;
            }
            currCellIndex = nextCellIndex;
            
            currCell = currClip.cells[currCellIndex];
            sprite.localPosition = startSpriteLocalPosition + new Vector3(currCell.posx, currCell.posy);
        }


        /// <summary>
        /// Asking for the clip already playing returns true without restarting it. clipIndex wraps
        /// by the cell count, e.g. 7 with 5 cells starts at 2. A wait of 0 makes the next
        /// FixedUpdate send this cell's action and advance at once.
        /// </summary>
        public bool SetAnimationClip(string clipName, int clipIndex = 0)
        {
            if (animInfo == null) return false;
            if (currClip != null && currClip.name == clipName) return true;


            this.isEndAnimation = false;
            AnimClip clip = animInfo.clips.Find((AnimClip c) => { return c.name == clipName; });
            if (clip != null)
            {
                currCellIndex = clipIndex % clip.cells.Count;
                currClip = clip;
                currCell = currClip.cells[currCellIndex];
                waitTime = 0;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Like SetAnimationClip, but the start cell keeps its full computed duration before its
        /// action fires.
        /// </summary>
        public bool SetAnimationClipResetTime(string clipName, int clipIndex = 0)
        {
            if (animInfo == null) return false;
            if (currClip != null && currClip.name == clipName) return true;


            this.isEndAnimation = false;
            AnimClip clip = animInfo.clips.Find((AnimClip c) => { return c.name == clipName; });
            if (clip != null)
            {
                
                currCellIndex = clipIndex % clip.cells.Count;
                currClip = clip;
                currCell = currClip.cells[currCellIndex];
                waitTime = BASIC_FRAME_TIME + BASIC_FRAME_TIME * currCell.waitTime;
          
                return true;
            }
            return false;
        }
        /// <summary>
        /// Like SetAnimationClip, but the first wait is the caller's time in seconds.
        /// </summary>
        public bool SetAnimationClipAndTime(string clipName, float time, int clipIndex = 0)
        {
            if (animInfo == null) return false;
            if (currClip != null && currClip.name == clipName) return true;

            this.isEndAnimation = false;
            AnimClip clip = animInfo.clips.Find((AnimClip c) => { return c.name == clipName; });
            if (clip != null)
            {
                currCellIndex = clipIndex % clip.cells.Count;
                currClip = clip;
                currCell = currClip.cells[currCellIndex];
                waitTime = time;
                return true;
            }
            return false;
        }

    }
}
