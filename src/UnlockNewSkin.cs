/*
 * Runs the reveal of a new character. Init loads the character's Spine data and skin onto the
 * avatar and resets the avatar to its start position. It also turns on the movement effect and the
 * landing camera, darkens the skeleton and starts a one-second wait. After the wait, Update moves
 * the avatar toward a fixed local point at speed. Reaching that point's y triggers the landing
 * animation, the effects and the name text, then a timed sequence restores the skeleton colour and
 * finally shows the skip panel.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class UnlockNewSkin : MonoBehaviour
{
    /// <summary>
    /// Every Awake overwrites this, so the last instance to wake is the one used.
    /// </summary>
    public static UnlockNewSkin instance;
    private Animator _avatarAnimator;
    [SerializeField] private Transform avatar;
    private bool _newHeroMovement;
    [SerializeField] private float speed;
    [SerializeField] private GameObject movementEffect;
    [SerializeField] private GameObject lightingImpact;
    [SerializeField] private ParticleSystem shownEffect;
    private Vector3 _startPos;
    [SerializeField] private Material [] avatarMat;
    [SerializeField] private TMP_Text newSkinName;
    [SerializeField] private GameObject skipPanel;
    [SerializeField] private NewSkinUnlockCameraBlending blendingCamera;
    private Spine.Unity.SkeletonMecanim _avatarMechanim;
    private void Awake()
    {
        instance = this;
        // Stored once so that each Init starts the fall from the same place.
        _startPos = avatar.localPosition;
        _avatarAnimator = avatar.GetComponent<Animator>();
        _avatarMechanim = avatar.GetComponent<Spine.Unity.SkeletonMecanim>();
    }

    public void Init(CreatCharacterScriptableObject dataAsset,CharacterSkin skinData)
    {
        Spine.Unity.SkeletonRenderer avatarSkeleton = avatar.GetComponent<Spine.Unity.SkeletonMecanim>();
        avatarSkeleton.skeletonDataAsset = dataAsset.characterAsset;
        avatarSkeleton.initialSkinName =skinData.skinKey;
        // Initialize rebuilds the skeleton, so the black tint is applied only after it.
        avatarSkeleton.Initialize(true);
        newSkinName.text = dataAsset.characterName + " ( " + skinData.skinName +" )" ;
        transform.GetChild(0).gameObject.SetActive(true);
        newSkinName.gameObject.SetActive(false);

        movementEffect.SetActive(true);
        avatar.localPosition = _startPos;
        blendingCamera.gameObject.SetActive(true);
        blendingCamera.SwitchState(NewSkinUnlockCameraBlending.CameraState.Landing);

        StartCoroutine(Landing());
        SetMaterialColor(Color.black); 
    }

    private void Update()
    {
        if (_newHeroMovement)
        {
            Vector3 pos = avatar.localPosition;
            // MoveTowards never overshoots, so y reaches exactly -93 and the branch below runs
            // once, because it clears the flag.
            pos = Vector3.MoveTowards(pos, new Vector3(-67, -93, pos.z), speed * Time.deltaTime);
            avatar.localPosition = pos;
        
            if (pos.y <= -93)
            {
                _avatarAnimator.SetTrigger("Ground");
                _newHeroMovement = false;
                movementEffect.SetActive(false);
                avatar.GetComponent<FloatingSurfing>().enabled = true;
                shownEffect.Play();
                StartCoroutine(waiter());
                newSkinName.gameObject.SetActive(true);
                lightingImpact.SetActive(true);
            }
        }
    }

    private IEnumerator Landing()
    {
        // The camera switches to Lobby at the same moment the fall begins.
        yield return new WaitForSeconds(1);
        _newHeroMovement = true;
        blendingCamera.SwitchState(NewSkinUnlockCameraBlending.CameraState.Lobby);
    }
    
    /// <summary>
    /// Floating turns on at landing and off 0.3 s later. The colour returns to white after another
    /// 0.3 s, and the skip panel appears 0.7 s after that, 1.3 s in total.
    /// </summary>
    private IEnumerator waiter()
    {
        yield return new WaitForSeconds(0.3f);
        avatar.GetComponent<FloatingSurfing>().enabled = false;
        yield return new WaitForSeconds(0.3f);
        SetMaterialColor( Color.white);
        yield return new WaitForSeconds(0.7f);
        skipPanel.SetActive(true);
    }

    private void SetMaterialColor(Color color)
    {
        _avatarMechanim.skeleton.SetColor( color);        
    }
}
