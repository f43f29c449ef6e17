/*
 * Result codes with explicit numbers, so each member keeps its value if members are added or
 * reordered.
 */
namespace NetCommon
{
	public enum eErrorCode
	{
		/// <summary>
		/// Zero is the default of any unset eErrorCode, so an unset value reads as this member.
		/// </summary>
		eErrorCode_UknowFailed = 0,
		eErrorCode_Success = 1,
	eErrorCode_NotExistInfo = 200,
	eErrorCode_NotEnoughRankingBattleCount = 210,
	eErrorCode_NotRankingEventTime = 211,
	eErrorCode_AlreadyReceiveReward = 212,
	eErrorCode_ExistUser = 213,
	eErrorCode_NotFoundUser = 214,
	eErrorCode_RegistrationPID = 225,
	eErrorCode_NotFoundBattleInfo = 226,
	};
}
