/// <summary>
/// Holds a user's name and number, helmet, gloves and boots values, and a multiplayer flag. The
/// constructor assigns each value through its property, and every property reads and writes its
/// backing field with no checks, so any value, a null name included, is stored as given.
/// </summary>
public class UserTextureDTO {
    private string userName;
    private int userNumber;

    private int helmet;
    private int gloves;
    private int boots;

    private bool isMultiplayer;

    public UserTextureDTO(string userName, int userNumber, int helmet, int gloves, int boots, bool isMultiplayer) {
        this.UserName = userName;
        this.UserNumber = userNumber;

        this.Helmet = helmet;
        this.Gloves = gloves;
        this.Boots = boots;

        this.IsMultiplayer = isMultiplayer;
    }

    public string UserName {
        get { return userName; }
        set { userName = value; }
    }

    public int UserNumber {
        get { return userNumber; }
        set { userNumber = value; }
    }

    public int Helmet {
        get { return helmet; }
        set { helmet = value; }
    }

    public int Gloves {
        get { return gloves; }
        set { gloves = value; }
    }

    public int Boots {
        get { return boots; }
        set { boots = value; }
    }

    public bool IsMultiplayer {
        get { return isMultiplayer; }
        set { isMultiplayer = value; }
    }
}
