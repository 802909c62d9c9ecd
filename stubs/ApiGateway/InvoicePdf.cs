// Stands in for the utility's API gateway: the invoice document it serves, a one-page PDF 1.4
// written by hand from the invoice's data.
using System.Globalization;
using System.Text;

namespace ApiGateway;

static class InvoicePdf
{
    public static byte[] Build(Invoice invoice, SupplyAccount account)
    {
        var lines = new[]
        {
            $"{account.Company} - Factura No. {invoice.Number}",
            $"Contrato: {account.SupplyId} ({account.Alias})   Tarifa: {account.Fee}",
            $"Cliente: {account.Name}",
            $"Dirección: {account.Address}",
            string.Create(CultureInfo.InvariantCulture, $"Fecha: {invoice.Date:dd/MM/yyyy}   Vence: {invoice.DueDate:dd/MM/yyyy}"),
            string.Create(CultureInfo.InvariantCulture, $"Consumo: {invoice.Consumption:0.00} kWh"),
            string.Create(CultureInfo.InvariantCulture, $"Monto: RD$ {invoice.Amount:0.00}   Pendiente: RD$ {invoice.Pending:0.00}"),
            invoice.Pending == 0 ? "Estado: Pagada" : "Estado: Pendiente de pago"
        };
        var text = new StringBuilder("BT /F1 12 Tf 50 800 Td 18 TL\n");
        foreach (var line in lines)
            text.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
        text.Append("ET");

        string[] objects =
        [
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            $"<< /Length {text.Length} >>\nstream\n{text}\nendstream"
        ];
        // Latin-1 is one byte a character, so string lengths are byte offsets.
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (var i = 0; i < objects.Length; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        var xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        foreach (var offset in offsets)
            pdf.Append($"{offset:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.Latin1.GetBytes(pdf.ToString());
    }
}
