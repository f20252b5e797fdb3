// Stand-in for the OpenFeint plugin's facade class: the service cannot be reached here, so it
// is never initialised and no user is logged in.
public class OpenFeintFacade
{
    public bool isInitialized() { return false; }
    public bool isUserLoggedIn() { return false; }
}
