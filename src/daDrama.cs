public class daDrama
{
}
