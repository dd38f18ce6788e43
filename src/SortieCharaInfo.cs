public class SortieCharaInfo
{
}
