namespace WelriZa.Client
{
}
