using UnityEngine;

[System.Serializable]//Needed to work in inspector
public class MainCamera : MonoBehaviour
{
    private GameObject target;//player car found when the stage loads
    public float smoothTime = 0.3f;//time to smooth tracking camera follow
    private Transform thisTransform;//controlling movement
    private Vector3 velocity;//camera velocity controls damping
    private float playerHeight;//tracks players height
    public float raiseCameraMinHeight;//raises the camera height when the car has went higher in y axis
    public float lowerCameraMinHeight;//lowers the camera height when the car has went lower in y axis
    public float raiseSpeed = 5f;//raising and lowering speed    
    public float baseHeight;//original y axis spot of camera
    public float cameraHeight = 3.3f;//used to add to the camera follow height    
    public bool cameraFixed = true;//camera is tracking car
    public float cameraClampStart = -5;//camera x position starting left coordinate
    public float cameraClampEnd = 165;//camera x position starting right coordinate
    public float clampBossArenaStart;//boss arena start
    public float clampBossArenaEnd;//boss arena end
    public bool canMove = true;//camera tracking turn off and on
    public bool bossArena = false;//for boss arenas that don't allow to go past the set bounds
    private Vector3 cameraClamp;//clamp the cameras movement

    public void Start()
    {
        target = GameObject.FindWithTag("Player");//When the stage loads find the car
        thisTransform = transform;
        this.ResetCamera();//calls reset camera method to position camera towards car        
    }
    public void Update()
    {
        if (!CarController.playerDead && canMove)//prevent rotating camera after player has died
        {
            Vector3 position = thisTransform.position;
            // Only x is smoothed here, carrying velocity.x across frames; y is handled separately
            // by a Lerp below.
            position.x = Mathf.SmoothDamp(thisTransform.position.x, target.transform.position.x, ref velocity.x, smoothTime);//damps camera x movement to track car
            thisTransform.position = position;
            playerHeight = target.transform.position.y;//gets players y axis position            
            //determines if camera is tracking car on y axis
            if (cameraFixed)//if camera is at def height
            {
                #region Raising and lowering camera when player is going up or down
                if (playerHeight > raiseCameraMinHeight)
                {
                    // Above the raise threshold, the target is baseHeight + 7 plus the overshoot;
                    // at raise 10 and player 12 it is baseHeight + 9.
                    float adjustment = playerHeight + 7 - raiseCameraMinHeight;
                    // Lerping by deltaTime * raiseSpeed moves a share of the gap each frame, about
                    // 0.08 at 60 fps with speed 5; values above 1 overshoot.
                    float height = Mathf.Lerp(transform.position.y, baseHeight + adjustment, Time.deltaTime * raiseSpeed);
                    Vector3 tempVector1 = transform.position;
                    tempVector1.y = height;//reorients camera new position
                    transform.position = tempVector1;//applies reorientation camera
                }
                else if (playerHeight < lowerCameraMinHeight)
                {
                    // adjustment is negative here, so at lower 0 and player -3 the target is
                    // baseHeight - 7.
                    float adjustment = playerHeight - lowerCameraMinHeight;
                    float height = Mathf.Lerp(transform.position.y, baseHeight - 4 + adjustment, Time.deltaTime * raiseSpeed);
                    Vector3 tempVector1 = transform.position;
                    tempVector1.y = height;//reorients camera new position
                    transform.position = tempVector1;//applies reorientation camera
                }
                else
                {
                    float height = Mathf.Lerp(transform.position.y, baseHeight, Time.deltaTime * raiseSpeed);
                    Vector3 tempVector1 = transform.position;
                    tempVector1.y = height;//reorients camera new position
                    transform.position = tempVector1;//applies reorientation camera
                }
                #endregion
            }//track car
            else
            {
                float height = Mathf.Lerp(thisTransform.position.y, playerHeight + cameraHeight, Time.deltaTime * raiseSpeed);
                Vector3 tempVector1 = thisTransform.position;
                tempVector1.y = height;
                thisTransform.position = tempVector1;
            }
        }
        #region clamp camera
        // Clamping runs even after death or while canMove is false, so bounds changed elsewhere
        // are still enforced.
        cameraClamp = transform.position;//gets current positon of camera
        if (!bossArena)//check for boss arena
        {
            cameraClamp.x = Mathf.Clamp(cameraClamp.x, cameraClampStart, cameraClampEnd);
        }
        if (bossArena)//if boss is present clamp the camera
        {
            cameraClamp.x = Mathf.Clamp(cameraClamp.x, clampBossArenaStart, clampBossArenaEnd);
        }
        transform.position = cameraClamp;//adjust camera    
        #endregion
    }

    //Method used to setup the start of camera position
    public void ResetCamera()
    {
        float x = target.transform.position.x;//gets car x position
        Vector3 tempVec1 = thisTransform.position;//uses vector to adjust camera position
        float height;
        Vector3 tempVector2;
        tempVec1.x = x;//adjust vector x position for camera start position
        thisTransform.position = tempVec1;//sets vector into camera position
        height = target.transform.position.y + cameraHeight;
        tempVector2 = thisTransform.position;
        tempVector2.y = height;
        thisTransform.position = tempVector2;
    }
}
