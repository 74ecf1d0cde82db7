// Login-server commands sent outside the login screens. The number is the one the stand-in
// server answers (the first commit names the command only).
public enum NetCmd
{
    CREATE_ROLE = 702,
}
