using UnityEngine;

/// <summary>
/// A row that links an anniversary id and a release id to a sword id.
/// </summary>
public class AnniversaryVoiceSwordMaster : MasterBase
{
    //記念日・ボイスマスター用
    
    //ID
    private int anniversary_id;
    //リリースID
    private int release_id;
    //刀剣ID
    private int sword_id;

    public int Anniversary_id
    {
        get { return anniversary_id; }
        set { this.anniversary_id = value; }
    }

    public int Release_id
    {
        get { return release_id; }
        set { this.release_id = value; }
    }

    public int Sword_id
    {
        get { return sword_id; }
        set { this.sword_id = value; }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
