/*
 * Plain data record: a description, a code and two string parameters.
 */
namespace RENROLIN.Models
{
    public class ParameterModel
    {
        public string Description { get; set; }
        public string Code { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
    }
}
