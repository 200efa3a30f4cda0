/*
 * Wraps one pooled particle effect. Init, called once by the manager, sets looping from config,
 * stops and hides the effect, and records its starting scale. The play methods restore that scale,
 * position the object, then activate and start it. While in use, Update adds frame time to
 * PlayTime and hands the object back to the manager once its particles stop. OnDestroy removes it
 * from the pool.
 */
using UnityEngine;

public class FxObject : MonoBehaviour
{
    private int _id;
    private ParticleSystem _particleSystem;
    private bool _isInUse;
    private Transform _father;
    private float _playTime;
    private Vector3 _originalLocalScale;
    public int ID { get { return _id; } }
    public ParticleSystem MainParticleSystem { get { return _particleSystem; } }
    public Transform Father { get { return _father; } }
    public float PlayTime { get { return _playTime; } set { _playTime = value; } }
    public bool IsPlaying { get { return _particleSystem.isPlaying; } }
    public bool IsInUse { get { return _isInUse; } set { _isInUse = value; } }

    public void Init(FxConfigContent fxConfigContent)
    {
        _id = fxConfigContent.Id;
        _particleSystem = transform.GetComponent<ParticleSystem>();
        ParticleSystem.MainModule mainModule = _particleSystem.main;
        mainModule.loop = fxConfigContent.IsLoop;
        _particleSystem.Stop();

        _particleSystem.gameObject.SetActive(false);
        _playTime = 0f;
        // The scale is stored so each play can undo any scale change from a previous use.
        _originalLocalScale = transform.localScale;
    }

    private void Update()
    {
        if (!_isInUse) { return; }

        if (_particleSystem.isStopped)
        {
            // Recycling sets IsInUse to false, so later frames skip this branch.
            FxControlManager.Instance.RecycleFxObject(this);
        }
        _playTime += Time.deltaTime;
    }

    public void PlayInWorldPos(Vector3 pos)
    {
        transform.position = pos;
        transform.localScale = _originalLocalScale;
        gameObject.SetActive(true);
        _particleSystem.Play();
        _isInUse = true;
    }

    public void PlayInLoaclPos(Transform father, Vector3 localPos)
    {
        // Stays parented to father until the manager recycles it.
        transform.SetParent(father);
        transform.localPosition = localPos;
        transform.localScale = _originalLocalScale;
        gameObject.SetActive(true);
        _particleSystem.Play();
        _isInUse = true;
    }

    public void RecycleFxObject()
    {
        _particleSystem.Stop();
        gameObject.SetActive(false);
        IsInUse = false;
        PlayTime = 0;
    }
    private void OnDestroy()
    {
        FxControlManager.Instance.FxObjectBeenDestroy(this);
    }

    public void Stop()
    {
        _particleSystem.Stop();
    }

    public void Play()
    {
        _particleSystem.Play();
    }
}
