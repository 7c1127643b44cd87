using haxe.lang;
using haxe.root;

namespace zaltanix.records
{
	public class OperationRecord : HxObject {
		public int time;
		public bool success;
		public int errorCode;
		public string message;

		public OperationRecord(EmptyObject empty)
		{
		}

		public OperationRecord() {
			__hx_ctor_zaltanix_records_OperationRecord(this);
		}

		public static void __hx_ctor_zaltanix_records_OperationRecord(OperationRecord __hx_this) {
			__hx_this.errorCode = ErrorCodes.None;
			__hx_this.message = "";
		}

		public override double __hx_setField_f(string field, int hash, double value, bool handleProperties) {
			switch (hash) {
				case 1747791125:
				{
					this.errorCode = ((int) (value) );
					return value;
				}

				case 1291635725:
				{
					this.time = ((int) (value) );
					return value;
				}

				default:
				{
					return base.__hx_setField_f(field,hash,value,handleProperties);
				}

			}
		}

		public override object __hx_setField(string field, int hash, object value, bool handleProperties) {
			switch (hash) {
				case 437335495:
				{
					this.message = Runtime.toString(value);
					return value;
				}

				case 1747791125:
				{
					this.errorCode = Runtime.toInt(value);
					return value;
				}

				case 944645571:
				{
					this.success = Runtime.toBool(value);
					return value;
				}

				case 1291635725:
				{
					this.time = Runtime.toInt(value);
					return value;
				}

				default:
				{
					return base.__hx_setField(field,hash,value,handleProperties);
				}

			}
		}

		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 437335495:
				{
					return this.message;
				}

				case 1747791125:
				{
					return this.errorCode;
				}

				case 944645571:
				{
					return this.success;
				}

				case 1291635725:
				{
					return this.time;
				}

				default:
				{
					return base.__hx_getField(field,hash,throwErrors,isCheck,handleProperties);
				}

			}
		}

		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties) {
			switch (hash) {
				case 1747791125:
				{
					return ((double) (this.errorCode) );
				}

				case 1291635725:
				{
					return ((double) (this.time) );
				}

				default:
				{
					return base.__hx_getField_f(field,hash,throwErrors,handleProperties);
				}

			}
		}

		public override void __hx_getFields(Array baseArr) {
			baseArr.push("message");
			baseArr.push("errorCode");
			baseArr.push("success");
			baseArr.push("time");
			base.__hx_getFields(baseArr);
		}
	}
}
