/*
 * Owns the runner's model and the physics switches around it, and is reached through a static
 * instance. initPlayer freezes the body into a kinematic trigger, resets jump and contact state,
 * swaps in the chosen model and places the runner at (0, 1, 0). ReplaceModel wires up the new
 * model's jump particle, sounds and idle animation. The trail and particle methods switch a
 * model's effects, and the snail model turns its trail off on each jump and on at each landing.
 */
using UnityEngine;
using IxlaTorGame.Tools.Shop;

//负责角色皮肤的初始化
public class PlayerControl :MonoBehaviour
{
    #region 数据成员
    private const string JUMP_PARTICLE = "JumpParticle";

    private static PlayerControl mInstance;

    private JumpControl jumpControl;
    private NewPlayerCollider colliderControl;
    private Rigidbody mRigibody;
    private BoxCollider mBoxCollider;
    private GameObject model;
    private ParticleSystem jumpParticle;
    private bool isSnail;
    public static bool isPig2;//用pig2的时候开启金币双倍
    #endregion

    private void Awake()
    {
        // The last PlayerControl to wake is the one getInstance returns.
        mInstance = this;
        jumpControl = GetComponent<JumpControl>();
        colliderControl = GetComponent<NewPlayerCollider>();
        mRigibody = GetComponent<Rigidbody>();
        mBoxCollider = GetComponent<BoxCollider>();
    }

    public static PlayerControl getInstance()
    {
        return mInstance;
    }

    //游戏开始后首次初始化
    public void initPlayer()
    {
        // Freezing first keeps the body kinematic and its box collider a trigger, so the runner is
        // moved only by its own scripts and contacts arrive as trigger events until
        // ReleaseFreezen.
        FreezenAll();
        jumpControl.initAllStatus();
        colliderControl.initAll();
        InitPlayerModel();
        //初始化碰撞框的位置
        transform.position = new Vector3(0, 1, 0);
        transform.rotation = new Quaternion();
    }

    //实现角色模型的替换
    private void InitPlayerModel(){
        // Model priority: a tryout item first; then, with no shop, the existing model; then the
        // shop's default when nothing is selected; otherwise the selected item.
        if (GameStatus.TRYOUT_OBJ != null) {
            ReplaceModel(GameStatus.TRYOUT_OBJ.Trans.gameObject);
        } else if (null == Shop.Inst) {
            ReplaceModel(null);
        } else if (Shop.Inst.GetCurrentItem == null) {
            ReplaceModel(Shop.Inst.DefaultItem.Trans.gameObject);
        } else {
            ReplaceModel(Shop.Inst.GetCurrentItem.Trans.gameObject);
        }
    }

    private void FreezenAll()
    {
        mBoxCollider.isTrigger = true;
        mRigibody.isKinematic = true;
    }

    public void ReleaseFreezen()
    {
        mBoxCollider.isTrigger = false;
        mRigibody.isKinematic = false;
        mRigibody.velocity = new Vector3(MyConfiguration.PLAYER_X_SPEED, jumpControl.GetYSpeed(), 0);
    } 
    //被人替换
    private void ReplaceModel(GameObject modelObj){
        //modelObj为null则沿用现有模型
        if (null == modelObj) {
            // A null argument keeps the child already named "model", so isSnail and isPig2 keep
            // their previous values.
            model = transform.FindChild("model").gameObject;
        } else {
            if (modelObj.name.Equals("snail")) {
                isSnail = true;
                isPig2 = false;
            } else if (modelObj.name.Equals("pig2")) {
                isPig2 = true;
                isSnail = false;
            } else {
                isPig2 = false;
                isSnail = false;
            }
            GameObject oldModel = transform.FindChild("model").gameObject;
            Destroy(oldModel);
            GameObject tempGameObject = Instantiate(modelObj);
            // The copy is renamed "model" so later FindChild("model") lookups, in CloseTrail and
            // the next ReplaceModel, reach it.
            tempGameObject.name = "model";
            LTUtils.ChangeLayers(tempGameObject.transform, 11);
            tempGameObject.transform.parent = transform;			
            tempGameObject.transform.localRotation = Quaternion.Euler(new Vector3(-90, 90, 0));
            tempGameObject.transform.localPosition = new Vector3(0, -(0.5f), 0);
            tempGameObject.SetActive(true);
            model = tempGameObject;
        }
        //获取跳跃粒子粘附
        Transform jumpModelParticle = model.transform.FindChild(JUMP_PARTICLE);
        if (null != jumpModelParticle) {
            jumpParticle = jumpModelParticle.GetComponent<ParticleSystem>();
            jumpParticle.Stop();
        }
        //为目前的model绑定上MusicControl，不能在这里创建，因为这个时候gameobject还没有创建，为null
        MusicControl.GetInstance().InitPlayerMusic(model.GetComponent<PlayerMusic>());
        //绑定肢体动画
        Animation animation = model.GetComponent<Animation>();
        if (null != animation) {
            animation.Play("idle");
            animation.wrapMode = WrapMode.Loop;
        } else {
            Debug.LogError("[代码有毒]模型animation未成功初始化");
        }
    }
    //目前只支持蜗牛和pig2停止
    public void CloseTrail()
    {
        // Finds the model by child name rather than through the model field.
        Transform modelTrans = transform.FindChild("model");
        //关闭拖尾
        TrailRenderer[] trailRenderers = modelTrans.transform.GetComponentsInChildren<TrailRenderer>(true);
        for(int i = 0; i < trailRenderers.Length; i++)
        {
            trailRenderers[i].enabled = false;
        }//关闭不是跳跃时产生的粒子
        ParticleSystem[] particles = modelTrans.transform.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < particles.Length; i++)
        {
            // The jump particle is skipped so only PlayJumpParticle and ReplaceModel start and
            // stop it.
            if (!particles[i].gameObject.name.Equals(JUMP_PARTICLE))
            {
                particles[i].Stop();
            }
        }
    }
    //新皮肤加上唤醒的函数
    public void OpenTrail()
    {
        //开启拖尾
        TrailRenderer[] trailRenderers = model.transform.GetComponentsInChildren<TrailRenderer>(true);
        for (int i = 0; i < trailRenderers.Length; i++)
        {
            trailRenderers[i].enabled = true;
        }//开启不是跳跃时产生的粒子
        ParticleSystem[] particles = model.transform.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < particles.Length; i++)
        {
            if (!particles[i].gameObject.name.Equals(JUMP_PARTICLE))
            {
                particles[i].Play();
            }
        }
    }

    private void PlayIdle(){
        Animation ani = transform.GetChild(0).GetComponent<Animation>();
        if (null != ani) {
            ani.Play("idle");
            ani.wrapMode = WrapMode.Loop;
        } else {
            Debug.LogError("[代码有毒]模型animation未成功初始化");
        }
    }

	//在游戏开始跑动画
	public void PlayRun(){
        OpenTrail();
		Animation ani = model.GetComponent<Animation>();
		if (null != ani) {
			ani.Play("run");
			ani.wrapMode = WrapMode.Loop;
		} else {
			Debug.LogError("[代码有毒]模型animation未成功初始化");
		}
		MusicControl.GetInstance().PlayPlayerBackground();
	}

	public void PlayNone(){
        // CloseTrail runs one second later and is found by its name, so renaming the method
        // silently stops this call.
        Invoke("CloseTrail",1);
		Animation ani = model.GetComponent<Animation>();
		if (null != ani) {
			ani.Stop();
		} else {
			Debug.LogError("[代码有毒]模型animation未成功初始化");
		}
	}
    //落地时播放粒子
	public void PlayLandParticle()
    {
        // Only the snail model reacts here: its trail comes back on landing after PlayJumpParticle
        // switched it off at take-off.
        if(isSnail)
        {
            OpenTrail();
        }
    }
    //起跳时播放粒子
    public void PlayJumpParticle()
    {
        if(null != jumpParticle)
        {
            jumpParticle.Play();
        }
        if(isSnail)
        {
            CloseTrail();
        }
    }
}
