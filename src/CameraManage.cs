/*
 * Keeps the camera following a falling target downward only, and restyles the background for the
 * current arena. Other code calls onHall to reset the position and pick the background from the
 * player's arena level, calls setBgTexture when an arena starts, and calls doStretch to slide the
 * camera sideways. A PlayRapidDrop event, registered in Awake, toggles an acceleration effect,
 * speeds up the background particles and starts a short shake. The shake and the stretch run as
 * coroutines on this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CameraManage : MonoBehaviour
{
    [SerializeField, Tooltip("跟随目标")]
    private Transform target;
    [SerializeField, Tooltip("背景粒子")]
    private ParticleSystem bgParticle;
    [SerializeField, Tooltip("加速粒子")]
    private GameObject accelerationParticle;
    [SerializeField, Tooltip("背景渲染器")]
    private MeshRenderer bgMeshRenderer;

    /// <summary>
    /// Cache of loaded background textures by table id, so each texture is loaded from Resources at
    /// most once.
    /// </summary>
    private Dictionary<int, Texture> bgTextureDic;
    private bool isFollow = true;
    private float OffsetY = 0.5f;

    /// <summary>
    /// Kept from bgParticle.main in Awake; MainModule is a handle to the live particle system, so
    /// setting simulationSpeed on it changes the system directly.
    /// </summary>
    private ParticleSystem.MainModule bgmainModule;
    private Vector3 initVec;
    private Vector3 initPos;

    private void Awake()
    {
        initPos = transform.position;
        bgTextureDic = new Dictionary<int, Texture>();
        // The starting rotation is stored because shake offsets around it and restores it when
        // done.
        initVec = transform.localEulerAngles;
        bgmainModule = bgParticle.main;
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayRapidDrop, onPlayRapidDrop);
    }
    public void onHall()
    {
        transform.position = initPos;
        // The arena level is clamped to 1..Count-1 of the layout table; with 11 rows, level 0
        // shows row 1 and level 15 shows row 10.
        int arenaLeve = Mathf.Clamp(User.Mange.ArenaLevel, 1, DataManage.Manage.getTable<ArenaLayoutData>().table.Count - 1);
        ArenaLayoutData data = DataManage.Manage.getTable<ArenaLayoutData>().getData(arenaLeve);
        setBgTexture(data.background);
    }
    private void onPlayRapidDrop(object obj)
    {
        // The payload is a bool: true starts the effect and sets particle speed to 10, and false
        // turns it off and sets speed back to 0.5.
        bool state = (bool)obj;
        if (state)
        {
            accelerationParticle.SetActive(true);
            bgmainModule.simulationSpeed = 10;
            StartCoroutine(shake(0.1f));
        }
        else
        {
            accelerationParticle.SetActive(false);
            bgmainModule.simulationSpeed = 0.5f;
        }
    }
    IEnumerator shake(float _shakeTime)
    {
        while (_shakeTime > 0)
        {
            // Each frame tilts x and y by a random amount within ±0.6 degrees of the initial
            // angles, and sets z to 0.
            float x = initVec.x + (-1 + 2 * UnityEngine.Random.value) * 0.6f;
            float y = initVec.y + (-1 + 2 * UnityEngine.Random.value) * 0.6f;

            transform.localEulerAngles = new Vector3(x, y, 0);
            yield return new WaitForEndOfFrame();
            _shakeTime -= Time.deltaTime;
        }
        transform.localEulerAngles = initVec;
    }

    private void LateUpdate()
    {
        if (isFollow)
        {
            // The camera only ever moves down. With the camera at y 10 and the ball at 9, the gap
            // of 1 exceeds 0.5, so the camera moves to 9.5; if the ball rises, nothing happens.
            if (transform.position.y - target.position.y > OffsetY)
            {
                transform.position = new Vector3(transform.position.x, target.position.y + OffsetY, transform.position.z);
            }
        }
    }
    /// <summary>
    /// 执行拉伸
    /// </summary>
    public void doStretch()
    {
        StartCoroutine(stretch());
    }
    /// <summary>
    /// Eases x to 5 over one second, holds for 0.5 seconds, then eases x to 3.6 over 0.5 seconds.
    /// Only x is written each frame, so LateUpdate can still move y.
    /// </summary>
    IEnumerator stretch()
    {
        float dur = 0;
        float time = 1;
        Vector3 startPos = transform.position;
        Vector3 endPos = new Vector3(5, transform.position.y, transform.position.z);
        Vector3 pos = Vector3.zero;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            // dur/time can pass 1 on the last frame; Vector3.Lerp clamps it, so x stops at the end
            // value.
            pos = Vector3.Lerp(startPos, endPos, dur / time);
            transform.position = new Vector3(pos.x, transform.position.y, transform.position.z);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.5f);
        dur = 0;
        time = 0.5f;
        startPos = transform.position;
        endPos = new Vector3(3.6f, transform.position.y, transform.position.z);
        while (dur <= time)
        {
            dur += Time.deltaTime;
            pos = Vector3.Lerp(startPos, endPos, dur / time);
            transform.position = new Vector3(pos.x, transform.position.y, transform.position.z);
            yield return new WaitForEndOfFrame();
        }
    }

    public void setBgTexture(int textureId)
    {
        if (!bgTextureDic.ContainsKey(textureId))
        {
            // {0:D} writes the id as a plain integer, so id 3 loads BgTexture/texture_3.
            Texture texture = Resources.Load<Texture>(string.Format("BgTexture/texture_{0:D}",textureId));
            bgTextureDic.Add(textureId, texture);
        }
        // Accessing .material gives this renderer its own material instance, so other renderers
        // sharing the material are not changed.
        bgMeshRenderer.material.SetTexture("_MainTex", bgTextureDic[textureId]);
    }
}
