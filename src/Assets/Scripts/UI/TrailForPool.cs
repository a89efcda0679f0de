/*
 * Runs a trail renderer that follows a target and goes back to a ComponentPool. Init attaches it
 * to an anchor with a deleteTime so large that it never expires while attached. CastOffTrail
 * detaches it and starts the countdown, and Update returns it once the elapsed time passes
 * deleteTime. While enabled, it also clears and returns itself when the result state ends, and
 * sets a 5 s trail when the game starts.
 */
using UnityEngine;
using UniRx;

[RequireComponent(typeof(TrailRenderer))]
public class TrailForPool : MonoBehaviour
{
    ComponentPool<TrailForPool> pool;

    TrailRenderer trail;
    Transform target;

    float lifetime;
    float deleteTime;

    bool isFirstStart = true;

    System.IDisposable onResultEnd, onGameStart;

    public float startWidth {
        get {
            return trail.startWidth;
        }
        set {
            trail.startWidth = value;
        }
    }

    public float time{
        get
        {
            return trail.time;
        }
        set
        {
            trail.time = value;
        }
    }

    private void OnEnable()
    {
        isFirstStart = false;

        trail = GetComponent<TrailRenderer>();

        // Subscriptions are made on enable and disposed on disable, so a pooled object reused many
        // times does not stack handlers.
        onResultEnd = StateManager.Result.OnEnd.Subscribe(_ =>
        {
            trail.time = 0f;
            if (pool != null)
            {
                pool.Return(this);
            }

        });
        onGameStart = StateManager.Game.OnStart.Subscribe(_ =>
        {
            trail.time = 5f;
        });
    }

    private void OnDisable()
    {
        onResultEnd.Dispose();
        onGameStart.Dispose();
    }

    void Update()
    {
        // The check runs before the increment, so the return happens on the first frame after the
        // elapsed time passes deleteTime. Setting time to 0 clears the trail first.
        if (lifetime > deleteTime)
        {
            trail.time = 0f;
            if (pool != null)
            {
                pool.Return(this);
            }
        }
        lifetime += Time.deltaTime;

        if (target != null)
        {
            transform.position = target.transform.position;
        }
    }

    /// <summary>
    /// 追従先とプールを設定して初期化する
    /// </summary>
    /// <param name="lifetime">トレイルの表示時間</param>
    /// <param name="anchor">追従先</param>
    /// <param name="pool">返却先のプール</param>
    public void Init(float lifetime, Transform anchor, ComponentPool<TrailForPool> pool)
    {
        // Init can run before OnEnable has fetched the renderer.
        if (trail == null)
        {
            trail = GetComponent<TrailRenderer>();
        }
        
        // About 10^8 seconds, so an attached trail is never returned by Update.
        deleteTime = 100000000f;
        trail.time = lifetime;
        this.lifetime = 0f;
        this.pool = pool;
        target = anchor;
    }
    /// <summary>
    /// 追従をやめ、指定時間後にプールへ返却する
    /// </summary>
    /// <param name="deletetime">返却までの時間</param>
    public void CastOffTrail(float deletetime)
    {
        // Stops following and returns the trail after deletetime seconds. For example,
        // CastOffTrail(2) returns it about 2 s later.
        target = null;
        deleteTime = deletetime;
        lifetime = 0f;
    }
}
