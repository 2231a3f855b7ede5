/*
 * Turns touches into a virtual stick and two buttons on each frame. A touch that starts on the
 * left half of the screen becomes the stick base and drags a knob clamped within 40 pixels of it.
 * A touch that starts on the right half presses jump or attack if it lands on that button, and
 * lifting or cancelling the finger releases whatever it held. The stick offset sets direction and,
 * together with the button flags, adjusts the static rotationSpeed and currentSpeed fields on
 * Roach.
 */
using UnityEngine;

public class UserInput : MonoBehaviour
{
        public Texture acctionButton;
        public Texture arrowButton;
        /// <summary>
        /// Each flag stays true while the finger that began on its button stays down.
        /// </summary>
        [System.NonSerialized]
        public bool attack;
        [System.NonSerialized]
        public bool jump;
        Rect jumpButtonRect;
        Rect attackButtonRect;
        Rect stickBaseRect;
        Rect stickRect;
        /// <summary>
        /// Finger ids tie later Moved and Ended events to the control a touch started on; -1 means
        /// that no finger owns the stick.
        /// </summary>
        int analogStickTouchFingerId = -1;
        int jumpButtonFingerId;
        int attackButtonFingerId;
        [System.NonSerialized]
        public float direction = -1;
        /// <summary>
        /// Half the knob size in pixels; it also bounds the knob's travel and scales every control
        /// rect.
        /// </summary>
        int halfButtonSize = 40;
        /// <summary>
        /// Stick points are in screen pixels with the origin at the bottom left, as Touch.position
        /// uses.
        /// </summary>
        Vector2 analogStickBasePosition = new Vector2(150f, 150f);
        Vector2 analogStickPosition = new Vector2(150f, 150f);
	
        void Awake ()
        {
		
        }

        void Update ()
        {
                GetTouchAnalogStickInput();
        }
	
        /// <summary>
        /// Heading in degrees, from 0 up to 360, of v2 seen from v1 in the XZ plane. With v1 at the
        /// origin, v2 = (1,0,0) gives atan2(-1, 0) = -90, wrapped to 270; v2 = (0,0,1) gives
        /// atan2(0,-1) = 180; and v2 at the origin gives 0.
        /// </summary>
        float GetYRotationFromVectors(Vector3 v1, Vector3 v2){
                float d = Mathf.Atan2(v1.x - v2.x,v1.z - v2.z);
                float h = (d / Mathf.PI) * 180;
                if (h < 0)
                        h += 360;
                return h;
        }
	
        void GetTouchAnalogStickInput ()
        {
                foreach (var touch in Input.touches){
                        if (touch.phase == TouchPhase.Began){
                                // Only touches that begin left of centre claim the stick; a new
                                // touch there takes it over and moves the base to where it landed.
                                if (touch.position.x < Screen.width / 2){
                                        analogStickTouchFingerId = touch.fingerId;
                                        analogStickPosition = analogStickBasePosition = new Vector2(touch.position.x, touch.position.y);
				
                                } else {
                                        // Flips y because Touch.position counts from the bottom
                                        // while GUI Rects count from the top.
                                        Vector2 touchPointRelative = new Vector2(touch.position.x, Screen.height - touch.position.y);
					
                                        // The rects tested here were built at the end of the
                                        // previous call, so on the first call they are still empty
                                        // and match nothing.
                                        if(jumpButtonRect.Contains(touchPointRelative)){
                                                jumpButtonFingerId = touch.fingerId;
                                                jump = true;
                                        }
                                        if(attackButtonRect.Contains(touchPointRelative)){
                                                attackButtonFingerId = touch.fingerId;
                                                attack = true;
                                        }
                                }
                        }
                        // Only the finger that owns the stick moves it, and each axis is clamped
                        // to plus or minus halfButtonSize around the base. A base of (150,150) and
                        // a touch at (230,140) give a knob at (190,140).
                        if (touch.phase == TouchPhase.Moved && touch.fingerId == analogStickTouchFingerId){
                                analogStickPosition = touch.position;
                                analogStickPosition = new Vector2(
                                                                    Mathf.Clamp(touch.position.x, analogStickBasePosition.x - halfButtonSize, analogStickBasePosition.x + halfButtonSize),
                                                                    Mathf.Clamp(touch.position.y, analogStickBasePosition.y - halfButtonSize, analogStickBasePosition.y + halfButtonSize));
                        }
                        // Releasing the stick finger recentres the knob and frees the stick;
                        // releasing a button finger clears that button's flag.
                        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
                                if(touch.fingerId == analogStickTouchFingerId){
                                        analogStickPosition = analogStickBasePosition;
                                        analogStickTouchFingerId = -1;
                                }
				
                                if(touch.fingerId == jumpButtonFingerId){
                                        jumpButtonFingerId = -1;
                                        jump = false;
                                }
				
                                if(touch.fingerId == attackButtonFingerId){
                                        attackButtonFingerId = -1;
                                        attack = false;
                                }
                        }
                }
                // In GUI space the base is 160 pixels square around the base point and the knob is
                // 80 pixels square around the knob point.
                stickBaseRect = new Rect (analogStickBasePosition.x - halfButtonSize*2, Screen.height - (analogStickBasePosition.y + halfButtonSize*2), halfButtonSize*4, halfButtonSize*4);
                stickRect = new Rect (analogStickPosition.x - halfButtonSize, Screen.height - (analogStickPosition.y + halfButtonSize), halfButtonSize*2, halfButtonSize*2);
                // A pressed button grows: its half-width is 60 pixels while held and 46 otherwise,
                // which also changes its hit area for new touches.
                float attackButtonScalerX = attack ? halfButtonSize*1.5f : halfButtonSize*1.15f;
                float jumpButtonScalerX = jump ? halfButtonSize*1.5f : halfButtonSize*1.15f;
                // Both buttons are centred 160 pixels from the right edge; attack is centred 180
                // pixels above the bottom of the screen and jump 80 pixels above it.
                attackButtonRect = new Rect(Screen.width - halfButtonSize * 4 - attackButtonScalerX,
                                            Screen.height - halfButtonSize*4.5f - attackButtonScalerX,
                                            attackButtonScalerX * 2,
                                            attackButtonScalerX * 2);
                jumpButtonRect = new Rect(Screen.width - halfButtonSize * 4 - jumpButtonScalerX,
                                          Screen.height - halfButtonSize*2 - jumpButtonScalerX,
                                          jumpButtonScalerX*2,
                                          jumpButtonScalerX*2);
                // Stick offset per axis divided by halfButtonSize, giving -1 to 1; a knob 40
                // pixels right of the base gives x = 1.
                Vector2 analogStickInput = new Vector2((analogStickBasePosition.x - analogStickPosition.x)/halfButtonSize * -1, (analogStickBasePosition.y - analogStickPosition.y)/halfButtonSize * -1);
                // A stick at rest gives 0 and a stick pushed fully right gives 270.
                direction = GetYRotationFromVectors(Vector3.zero, new Vector3(analogStickInput.x, 0, analogStickInput.y));                               
		
                // Adds to the rotation speed in proportion to the horizontal stick and the frame
                // time, so holding the stick fully right adds 0.75 per second.
                Roach.rotationSpeed += Time.deltaTime * analogStickInput.x * 0.75f;
                // Holding jump lowers currentSpeed by 1 per second and holding attack raises it by
                // 1 per second; holding both cancels out.
                if (jump) {
                        Roach.currentSpeed -= Time.deltaTime;
                }
                if (attack) {
                        Roach.currentSpeed += Time.deltaTime;
                }
        }
}
