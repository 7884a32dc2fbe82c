/*
 * Network error codes grouped by feature in numeric ranges. Values are set explicitly, so each
 * code keeps its number when members are added or reordered, and the gaps between ranges leave
 * room for new codes.
 */
namespace SyreVik.Network
{
	public enum NetworkErrorCode
	{
        /// <summary>
        /// Transport and JSON deserialization failures occupy the 100s.
        /// </summary>
        ERR_WWW = 101,
		ERR_DESERIALIZE_JSON = 102,

        /// <summary>
        /// Account, character, battle, team and gacha failures run from 150 to 162.
        /// </summary>
        ERR_NEED_LOGIN = 150,
		ERR_HANDLER_FAILED = 151,
		ERR_NEW_USER_FAILED = 152,
		ERR_NEW_CHARACTER_FAILED = 153,
		ERR_UPDATE_CHARACTER_FAILED = 154,
		ERR_ACCOUNT_FAILED = 155,
		ERR_INVALID_BATTLE = 156,
		ERR_JOIN_BATTLE_FAILED = 157,
		ERR_UPDATE_USER_FAILED = 158,
        ERR_UPDATE_TEAM_FAILED = 159,
		ERR_NORMAL_GACHA_FAILED = 160,
		ERR_RARE_GACHA_FAILED = 161,
		ERR_ACCOUNT_LOCKED = 162,

        /// <summary>
        /// Friend-list operations run from 200 to 208.
        /// </summary>
        ERR_GET_NOT_FRIEND_MEMBER_FAILED = 200,
        ERR_ADD_FRIEND_REQUEST_FAILED = 201,
        ERR_REMOVE_FRIEND_REQUEST_FAILED = 202,
        ERR_ADD_FRIEND_FAILED = 203,
        ERR_REMOVE_FRIEND_FAILED = 204,
        ERR_GET_FRIEND_REQUESTS_FAILED = 205,
        ERR_GET_FRIENDS_FAILED = 206,
        ERR_SEARCH_FRIEND_FAILED = 207,
        ERR_NO_FRIEND_SPACE = 208,

        /// <summary>
        /// Season features use 220 to 225, and league features (below) mirror them at 230 to 234.
        /// </summary>
        ERR_SEASON_GET_INFO_FAILED = 220,
        ERR_SEASON_ENROLL_FAILED = 221,
        ERR_SEASON_ARRANGE_SCHEDULE_FAILED = 222,
        ERR_SEASON_JOIN_BATTLE_FAILED = 223,
        ERR_SEASON_SUBMIT_RESULT_FAILED = 224,
        ERR_SEASON_CLAIM_REWARD_FAILED = 225,

        ERR_LEAGUE_GET_INFO_FAILED = 230,
        ERR_LEAGUE_ARRANGE_SCHEDULE_FAILED = 231,
        ERR_LEAGUE_JOIN_BATTLE_FAILED = 232,
        ERR_LEAGUE_SUBMIT_RESULT_FAILED = 233,
        ERR_LEAGUE_CLAIM_REWARD_FAILED = 234,

        ERR_SWITCH_TEAM_FAILED = 250,

		/// <summary>
		/// In-app purchase verification and order handling run from 280 to 290.
		/// </summary>
		ERR_IAP_VERIFY_FAILED = 280,
        ERR_IAP_RECEIPT_PARSE_FAILED = 281,
        ERR_IAP_TRANSACTION_ID_DUPLICATE = 282,
        ERR_IAP_PRODUCT_ID_FAILED = 283,
        ERR_IAP_CREATE_ORDER_FAILED = 284,
        ERR_IAP_SAVE_ORDER_FAILED = 285,
        ERR_IAP_ORDER_NOT_FOUND = 286,
        ERR_IAP_ORDER_CLOSED = 287,
        ERR_IAP_UPDATE_ITEM_FAILED = 288,
        ERR_IAP_STORE_TYPE_FAILED = 289,
        ERR_IAP_REFRESH_CASH_FAILED = 290,

        ERR_UJ_GET_TOKEN_FAILED = 300,

        /// <summary>
        /// Expansion limits for friend and storage space.
        /// </summary>
        ERR_FRIEND_EXPAND_MAX = 310,
        ERR_STORAGE_EXPAND_MAX = 311,
	};
}
