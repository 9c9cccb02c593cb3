/*
 * Server error codes stored in one byte. Values 1 to 9 cover money, availability, ownership,
 * lookup and modification results, while 90 to 100 cover auth, timeouts, validation, upgrades,
 * transport and internal failures.
 */
namespace BRINOLIO.ServerApi {
    
    public enum ErrorCode : byte {
        
        NOT_ENOUGH_MONEY = 1,
        NOT_AVAILABLE = 2,
        ALREADY_HAVE = 3,
        NOT_FOUND = 4,
        NOT_MODIFIED = 9,
        
        WRONG_AUTH = 90,
        
        TIMEOUT = 92,
        VALIDATION = 93,
        NOT_IMPLEMENTED = 94,
        NEED_CLIENT_UPGRADE = 95,
        NOT_AUTHORIZED = 96,
        BAD_REQUEST = 97,
        
        TRANSPORT_ERROR = 98,
        INTERNAL_ERROR = 99,
        UNKNOWN = 100
        
    }

}
