/*
 * Shared static state read and written across scripts: hero animation state codes, an
 * animation-name table indexed by those codes, and counters for bullets, bonuses and life.
 */
using UnityEngine;

public class Global
{
    /// <summary>
    /// Each constant is an index into MyAnimotions, so the name list must keep this order.
    /// </summary>
    public const int IDLE = 0;
    public const int StandingDeathLeft = 1;
    public const int SwagWalk = 2;
    public const int Tripping = 3;
    public const int Turn180 = 4;
    public const int Walking = 5;
    public const int WalkingDeath = 6;
    public const int IDLE2=7;
    public const int Push=8;

    //Global Var
    public static string[] MyAnimotions = {
        "Idle", "StandingDeathLeft", "SwagWalk", "Triping", "Turn180", 
        "Walking", "WalkingDeath", "Idle2", "Push"
    };

    public static int hero_state = IDLE2;   //0-IDLE 1-死亡 2-SWAG 3-trip 4-turn 5-走路 6-撞墙 7-唤醒 8-push And Stand
    public static int BulletNum=25;
    public static bool Bonus1=false;
    public static bool Bonus2=false;
    public static int BossLife=200;
    public static int HeroLife=100;
}
