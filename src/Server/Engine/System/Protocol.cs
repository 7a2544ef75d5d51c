/*
 * Message IDs grouped by hundreds: login in the 100s, player info in the 200s.
 */
namespace Server.System
{
    public enum Protocol
    {
        Test,
        AddUser,
        // 로그인처리
        Downlode = 100,
        Login = 101,
     
        // 플레이어 정보 처리
        EquipChange = 200,
        DeckChange = 201,
        NicknameChange = 202,
    }


}
