namespace Dravidor.Business.Csla
{
}
