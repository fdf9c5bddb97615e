/// <summary>
/// Named rows of TextData/Localize; each value is the row's index.
/// </summary>
public enum Localize
{
    Menu_Store_Info = 68,
    Store_CoinBuff_End = 69,
    AdsFree_On = 70,
    Store_Case_Check = 71,
    Store_Case_Check_Change = 72,
    Msg_Store_AdsBuff_Cool = 73,
    Menu_Option_Info_UserId = 74,
    Msg_Menu_Option_Save_Success = 75,
    Msg_Menu_Option_Save_Fail = 76,
    Msg_Menu_Option_Load_Fail_Time = 78,
    Msg_Menu_Option_Load_Success = 79,
    Msg_Menu_Option_Load_Fail = 80,
    Msg_Coupon_Success = 81,
    Msg_Coupon_Invalid = 83,
    Msg_Coupon_Used = 85,
    Msg_Coupon_Error = 86,
    Msg_Coupon_Fail = 87,
    Ranking_Challange_Info = 88
}
